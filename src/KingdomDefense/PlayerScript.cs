/*
 * Keeps one player's leak counts, gold and interest totals and score parts in public fields, along
 * with references to the king and warlord objects and the player's units. GetInstance creates a
 * new object on every call. GetKingScript looks up the king's component on first use and caches
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace KingdomDefense
{
    public class PlayerScript
    {
        public int _totalCreepLeaksOverall;
        public int _totalCreepKillWithnoLeak;
        public int _totalCurrentLevelCreepLeak;
        public double _totalGoldLostForLeakForScorePurpose;
        public double _totalGoldGainForInterestForScorePurpose;
        public double _TotalGoldInOverallGameForScorePurpose {get;set;}

        public double _TotalBuildValueForScorePurpose;
        public double _BankInterest = 4;
        public double _default_offset_bank_interest = 3;


        //score system
        public double _InterestValueScore;
        public double _BuildValueScore;
        public double _BonusValueScore;
        public double _LevelValueScore;
        public double _TotalCurrentGoldValue;

        public int _CreepKillCountForEachLevelWithNoKingHelp;

        public double _TotalScore {get;set;}


        public double _GoldInCurrentLevelValue;
        public GameObject _WarLordUnit;
        public bool _GameOver;
        public GameObject  _KingUnit;
        public bool _Winning = true;
        public List<GameObject>  _PlayerUnits = new List<GameObject>();


        public GameObject _kingTargetEnemyTracker;
        KingPlayerUnitScript _kingScript;


        public int _CurrentLevel;
        public int _TotalLevel;

        /// <summary>
        /// Each call returns a new instance with default values, so separate callers never share
        /// counters.
        /// </summary>
        public static PlayerScript GetInstance()
        {
            return new PlayerScript();
        }


        public KingPlayerUnitScript GetKingScript()
        {
            // Unity's bool conversion treats destroyed objects as false, so a destroyed cached
            // component triggers a fresh lookup; with no king set, the result stays null.
            if(_KingUnit && !_kingScript)
                _kingScript = _KingUnit.GetComponent<KingPlayerUnitScript>();

            return _kingScript;
        }
    }
}
