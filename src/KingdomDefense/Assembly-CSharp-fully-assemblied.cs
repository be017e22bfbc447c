/*
 * Spawns player unit prefabs by resource name, holds plain data records for spells and player
 * units, and turns a unit's list of spell names into ability components on the same GameObject.
 * PlayerUnitDataStructureScript loads a prefab through Resources, instantiates it and places it at
 * a build position. SpellDocument carries per-spell values and an offset, and SpellManager hands
 * an optional SpellDocument to each ability it creates. In Awake, SpellManager reads the sibling
 * GameBaseUnitScript and walks its _spellNameList. For each name not seen before, it adds the
 * matching BaseAbility-derived component and points it at the unit and at the unit's game manager.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;




/// <summary>
/// Records a unit's names and the scene copy of its prefab. The constructor does the spawning
/// itself, so one construction both stores the resource name and creates and places a new instance.
/// </summary>
public class PlayerUnitDataStructureScript :
#line 2 "Assets/Scripts/DontTouchScripts/StructureScripts/PlayerUnitDataStructureScript.cs"
MonoBehaviour
{
#line 4 "Assets/Scripts/DontTouchScripts/StructureScripts/PlayerUnitDataStructureScript.cs"
    public  string      Name                {get; set;}
#line 6 "Assets/Scripts/DontTouchScripts/StructureScripts/PlayerUnitDataStructureScript.cs"
    public  string      NickNameLTD         {get; set;}
#line 7 "Assets/Scripts/DontTouchScripts/StructureScripts/PlayerUnitDataStructureScript.cs"
    /// <summary>
    /// Path given to Resources.Load, so it must name an asset under a Resources folder; the
    /// constructor sets it.
    /// </summary>
    public  string      ResourceName        {get; set;}

#line 9 "Assets/Scripts/DontTouchScripts/StructureScripts/PlayerUnitDataStructureScript.cs"
    /// <summary>
    /// The instantiated copy in the scene, not the prefab asset that was loaded.
    /// </summary>
    public  GameObject  PlayerUnitObj;

#line 11 "Assets/Scripts/DontTouchScripts/StructureScripts/PlayerUnitDataStructureScript.cs"
    /// <summary>
    /// ResourceName is assigned first because the load reads the property, not the argument.
    /// Position is set after Instantiate so it moves the new copy rather than the asset.
    /// </summary>
    public PlayerUnitDataStructureScript(string resourcename, Vector3 buildPos)
#line 12 "Assets/Scripts/DontTouchScripts/StructureScripts/PlayerUnitDataStructureScript.cs"
    {
#line 13 "Assets/Scripts/DontTouchScripts/StructureScripts/PlayerUnitDataStructureScript.cs"
        ResourceName    =   resourcename;

#line 30 "Assets/Scripts/DontTouchScripts/StructureScripts/PlayerUnitDataStructureScript.cs"
        // Resources.Load returns null when no asset matches the name and Instantiate then throws;
        // an asset that is not a GameObject fails the cast instead. Either way the constructor
        // throws and PlayerUnitObj is left unset.
        PlayerUnitObj   =   (GameObject)UnityEngine.Object.Instantiate(Resources.Load(ResourceName));


#line 15 "Assets/Scripts/DontTouchScripts/StructureScripts/PlayerUnitDataStructureScript.cs"
        // World-space position; rotation and scale stay as the prefab defines them.
        PlayerUnitObj.transform.position = buildPos;
#line 16 "Assets/Scripts/DontTouchScripts/StructureScripts/PlayerUnitDataStructureScript.cs"
    }
#line 17 "Assets/Scripts/DontTouchScripts/StructureScripts/PlayerUnitDataStructureScript.cs"
}




namespace KingdomDefense
{
#line 1 "Assets/Scripts/DontTouchScripts/DocumentScripts/SpellDocument.cs"
	/// <summary>
	/// Plain data record for one spell's tuning. Nothing here validates or links the fields, so
	/// their meaning and ranges are set by whoever fills the document and by the abilities that
	/// read it through _spellDoc.
	/// </summary>
	public class SpellDocument :
#line 2 "Assets/Scripts/DontTouchScripts/DocumentScripts/SpellDocument.cs"
	object
	{	

#line 5 "Assets/Scripts/DontTouchScripts/DocumentScripts/SpellDocument.cs"
		public bool MustHaveSpell;

#line 7 "Assets/Scripts/DontTouchScripts/DocumentScripts/SpellDocument.cs"
		public bool MustHaveSpellInGroupOption;

#line 10 "Assets/Scripts/DontTouchScripts/DocumentScripts/SpellDocument.cs"
		public string Description;

#line 12 "Assets/Scripts/DontTouchScripts/DocumentScripts/SpellDocument.cs"
		/// <summary>
		/// Lower bound of an integer range paired with ChanceRangeTo; nothing here enforces that
		/// From is not greater than To.
		/// </summary>
		public int ChanceRangeFrom;

#line 14 "Assets/Scripts/DontTouchScripts/DocumentScripts/SpellDocument.cs"
		public int ChanceRangeTo;

#line 16 "Assets/Scripts/DontTouchScripts/DocumentScripts/SpellDocument.cs"
		/// <summary>
		/// Kept separately from ActualValueInDecimal; neither is derived from the other here, so
		/// whoever fills the document must keep the two consistent.
		/// </summary>
		public float ActualValueInPercentage;

#line 18 "Assets/Scripts/DontTouchScripts/DocumentScripts/SpellDocument.cs"
		public string SpellName;

#line 21 "Assets/Scripts/DontTouchScripts/DocumentScripts/SpellDocument.cs"
		public float ActualValueInDecimal;


#line 25 "Assets/Scripts/DontTouchScripts/DocumentScripts/SpellDocument.cs"
		/// <summary>
		/// The offset is stored as three separate floats and combined only when Offset() is called.
		/// </summary>
		public float OffsetX;

#line 28 "Assets/Scripts/DontTouchScripts/DocumentScripts/SpellDocument.cs"
		public float OffsetY;

#line 31 "Assets/Scripts/DontTouchScripts/DocumentScripts/SpellDocument.cs"
		public float OffsetZ;

#line 34 "Assets/Scripts/DontTouchScripts/DocumentScripts/SpellDocument.cs"
		/// <summary>
		/// Builds a fresh Vector3 on each call, e.g. OffsetX 0, OffsetY 1.5, OffsetZ 0 gives (0,
		/// 1.5, 0). Vector3 is a struct, so changing the returned value leaves the document's
		/// fields untouched.
		/// </summary>
		public Vector3 Offset(){
#line 35 "Assets/Scripts/DontTouchScripts/DocumentScripts/SpellDocument.cs"
			return new Vector3(this.OffsetX, this.OffsetY, this.OffsetZ);
#line 36 "Assets/Scripts/DontTouchScripts/DocumentScripts/SpellDocument.cs"
		}
#line 38 "Assets/Scripts/DontTouchScripts/DocumentScripts/SpellDocument.cs"
	}
}



namespace KingdomDefense {
#line 10 "Assets/Scripts/DontTouchScripts/DocumentScripts/PlayerUnitDocument.cs"
    /// <summary>
    /// Internal data holder that pairs a prefab name with two PlayerUnitScript references, one for
    /// the unit as it is and one for its upgrade. It has no behaviour of its own.
    /// </summary>
    class PlayerUnitDocument : object
    {      

#line 13 "Assets/Scripts/DontTouchScripts/DocumentScripts/PlayerUnitDocument.cs"
        public string _unitPrefabName;

#line 15 "Assets/Scripts/DontTouchScripts/DocumentScripts/PlayerUnitDocument.cs"
        public PlayerUnitScript _unitInfo;

#line 17 "Assets/Scripts/DontTouchScripts/DocumentScripts/PlayerUnitDocument.cs"
        public PlayerUnitScript _upgradeUnitInfo;


#line 20 "Assets/Scripts/DontTouchScripts/DocumentScripts/PlayerUnitDocument.cs"
    };
}







#line 1 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
namespace KingdomDefense {   
#line 2 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
    /// <summary>
    /// Must sit on the same GameObject as a GameBaseUnitScript, because Awake looks that component
    /// up and every created ability is added to this GameObject.
    /// </summary>
    public class SpellManager : 
#line 4 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
    MonoBehaviour
    {   
#line 6 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
        /// <summary>
        /// Overwritten in Awake by GetComponent, so an Inspector assignment is replaced. If no
        /// GameBaseUnitScript is present the field becomes null and GenerateSpells throws when it
        /// reads the spell list.
        /// </summary>
        public GameBaseUnitScript _unitscript;


#line 8 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
        /// <summary>
        /// Every ability component created here, in creation order. "Evasion Luck" contributes two
        /// entries, and names that add no component contribute none.
        /// </summary>
        public List<BaseAbility> _spells = new List<BaseAbility>();

        
#line 47 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
        /// <summary>
        /// Every name AddSpell has accepted, including names that matched no case and "Immunity".
        /// Such names are therefore also skipped on any later call.
        /// </summary>
        private IList<string> _spellStrList = new List<string>();


#line 49 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
        /// <summary>
        /// Awake runs before any Start on the object, so the abilities exist before other scripts'
        /// Start methods run. The unit script is fetched first because GenerateSpells and AddSpell
        /// both read _unitscript.
        /// </summary>
        private void Awake(){

#line 51 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
            this._unitscript = this.gameObject.GetComponent<GameBaseUnitScript>();
#line 52 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
            GenerateSpells(this._unitscript);
#line 53 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
        }

#line 56 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
        private void Start(){
            
#line 58 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
        }

#line 60 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
        /// <summary>
        /// Walks _unitscript._spellNameList in order and hands each name to AddSpell, which drops
        /// repeats. Calling this again after Awake adds nothing for names already seen; only new
        /// names produce components.
        /// </summary>
        public void GenerateSpells(GameBaseUnitScript script){
#line 61 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
            // A null _spellNameList throws here; an empty list simply adds nothing.
            foreach(var i in _unitscript._spellNameList) {
#line 62 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
                AddSpell(i);
#line 63 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
            }
#line 64 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
        }
#line 65 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
        /// <summary>
        /// Maps a spell name to a component type with an exact, case-sensitive string switch.
        /// Spells added through GenerateSpells get a null spellDoc. Other callers can pass a
        /// SpellDocument, which is stored on the new ability.
        /// </summary>
        public void AddSpell(string spellName, SpellDocument spellDoc = null ){
            
#line 67 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
            // Duplicates are detected by name, not by component type. Listing "Bash" twice adds
            // one BashAttackAbility, but "bash" is a different string; it matches no case, so it
            // is recorded and produces nothing.
            if(_spellStrList.Contains(spellName)){
#line 68 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
                return;
#line 69 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
            }
            
#line 71 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
            // The name is recorded before the switch, so unmatched names and "Immunity" are also
            // marked as handled and a later retry returns early.
            _spellStrList.Add(spellName);
            
#line 73 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
            // Stays null for unmatched names and for "Immunity"; the null check after the switch
            // relies on that to skip the wiring.
            BaseAbility script = null;
#line 74 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
            // Several names share a type: "Clone" and "Mirage" both give CloneCastAbility, and
            // "Finishing Blow" and "Critical Strike" both give CriticalStrikeAttackAbility.
            // Because duplicates are checked by name, a list holding both "Evasion" and "Evasion
            // Luck" ends up with two EvasionAttackAbility components.
            switch(spellName){
                case "After Shock":
                    script = this.gameObject.AddComponent<AfterShockAttackAbility>();
                    break;
                case "Bash":
                    script = this.gameObject.AddComponent<BashAttackAbility>();
                    break;
                case "Battle Cry":
                    script = this.gameObject.AddComponent<BattleCryAttackAbility>();
                    break;
                case "Berserk":
                    script = this.gameObject.AddComponent<BerserkAttackAbility>();
                    break;
                case "Blue Breath Fire":
                    script = this.gameObject.AddComponent<BlueBreathFireAttackAbility>();
                    break;
                case "Burst Shot":
                    script = this.gameObject.AddComponent<BurstShotAttackAbility>();
                    break;
                case "Chemical Rage":
                    script = this.gameObject.AddComponent<ChemicalRageAttackAbility>();
                    break;
                case "Circle Slash":
                    script = this.gameObject.AddComponent<CircleSlashAttackAbility>();
                    break;
                case "Cleave Attack":
                    script = this.gameObject.AddComponent<CleaveAttackAbitliy>();
                    break;
                case "Cold Attack":
                    script = this.gameObject.AddComponent<ColdAttackAbility>();
                    break;
                case "Club Smash":
                    script = this.gameObject.AddComponent<ClubSmashAttackAbility>();
                    break;
                case "Corruption":
                    script = this.gameObject.AddComponent<CorruptionAttackAbility>();
                    break;
                case "Cripple":
                    script = this.gameObject.AddComponent<CrippleAttackAbility>();
                    break;
                case "Critical Strike":
                    script = this.gameObject.AddComponent<CriticalStrikeAttackAbility>();
                    break;
                case "Coup de Grace":
                    script = this.gameObject.AddComponent<CoupdeGraceAttackAbility>();
                    break;
                case "Death Breath":
                    script = this.gameObject.AddComponent<DeathBreathAttackAbility>();
                    break;
                // Besides the evasion component, this case adds an effect component and wires it
                // directly. The shared wiring after the switch only handles script, and this extra
                // component is not given spellDoc. It joins _spells before the evasion component
                // does.
                case "Evasion Luck":
                    script = this.gameObject.AddComponent<EvasionAttackAbility>();
                    // AddComponent runs the new component's Awake before returning (on an active
                    // object), so its unit and manager fields are still unset during its Awake.
                    var showArrowEffectSpell = this.gameObject.AddComponent<ShowSourceAndTargetEffectAttackAbility>();
                    showArrowEffectSpell._gameUnitscript = this._unitscript;
                    showArrowEffectSpell._gameManager = this._unitscript._gameManager;
                    _spells.Add(showArrowEffectSpell);
                    break;
                case "Evasion":
                    script = this.gameObject.AddComponent<EvasionAttackAbility>();
                    break;
                case "Finishing Blow":
                    script = this.gameObject.AddComponent<CriticalStrikeAttackAbility>();
                    break;
                case "Focus Energy":
                    script = this.gameObject.AddComponent<FocusEnergyAttackAbility>();
                    break;
                case "Frenzy":
                    script = this.gameObject.AddComponent<FrenzyAttackAbitliy>();
                    break;
                case "Insanity":
                    script = this.gameObject.AddComponent<InsantityAttackAbility>();
                    break;
                case "Knock Out":
                    script = this.gameObject.AddComponent<KnockOutAttackAbility>();
                    break;
                case "Maccabeus":
                    script = this.gameObject.AddComponent<MaccabeusAttackAbility>();
                    break;
                case "MultiShot":
                    script = this.gameObject.AddComponent<MultiShotAttackAbility>();
                    break;
                case "Over Clocking":
                    script = this.gameObject.AddComponent<OverClockingAtackAbility>();
                    break;
                case "Pulverize":
                    script = this.gameObject.AddComponent<PulverizeAttackAbility>();
                    break;
                case "Sharpnel":
                    script = this.gameObject.AddComponent<SharpnelAttackAbility>();
                    break;
                case "Small Splash":
                    script = this.gameObject.AddComponent<SmallSplashAttackAbility>();
                    break;
                case "Venom Spear":
                    script = this.gameObject.AddComponent<VenomSpearAttackAbility>();
                    break;
                case "White Fire":
                    script = this.gameObject.AddComponent<WhiteFireAttackAbility>();
                    break;

                case "Advanced Frost Shield":
                    script = this.gameObject.AddComponent<AdvancedFrostShieldAura>();
                    break;
                case "Advanced Telescope":
                    script = this.gameObject.AddComponent<AdvancedTelescopeDamageAura>();
                    break;
                case "Advanced Frost Aura":
                    script = this.gameObject.AddComponent<AdvancedFrostAura>();
                    break;
                case "Frost Aura":
                    script = this.gameObject.AddComponent<FrostAura>();
                    break;
                case "Frost Shield":
                    script = this.gameObject.AddComponent<FrostShieldAura>();
                    break;
                case "Telescope":
                    script = this.gameObject.AddComponent<TelescopeDamageAura>();
                    break;

                case "Advanced Water Sphere":
                    script = this.gameObject.AddComponent<AdvancedWaterSphereCastAbility>();
                    break;
                case "Clone":
                case "Mirage":
                    script = this.gameObject.AddComponent<CloneCastAbility>();
                    break;
                case "Breath of Frost":
                    script = this.gameObject.AddComponent<BreathofFrostCastAbility>();
                    break;
                case "Daggers":
                    script = this.gameObject.AddComponent<DaggersCastAbility>();
                    break;
                case "Tremor":
                    script = this.gameObject.AddComponent<TremorCastAbility>();
                    break;
                case "Storm Bolt":
                    script = this.gameObject.AddComponent<StormBoltCastAbility>();
                    break;
                case "Lightning Storm":
                    script = this.gameObject.AddComponent<StormCastAbility>();
                    break;
                case "Fissure":
                    script = this.gameObject.AddComponent<FissureCastAbility>();
                    break;
                case "Water Sphere":
                    script = this.gameObject.AddComponent<WaterSphereCastAbitlity>();
                    break;

                case "Defence":
                    script = this.gameObject.AddComponent<DefenceArmourAbility>();
                    break;
                case "Energy Shield":
                    script = this.gameObject.AddComponent<EnergyShieldAbility>();
                    break;
                case "Harden Armour":
                    script = this.gameObject.AddComponent<HardenArmourAbility>();
                    break;
                //KING ABILITIES
                case "KingStomp":
                    // King, creep and effect entries use joined identifiers rather than spaced
                    // display names. The match is exact, so the unit's list must use the same
                    // spelling.
                    script = this.gameObject.AddComponent<KingStompCastAbility>();
                    break;
                case "KingLightning":
                    script = this.gameObject.AddComponent<KingLightningCastAbility>();
                    break;
                case "KingImmolation":
                    script = this.gameObject.AddComponent<KingImmolationCastAbility>();
                    break;
                case "KingFury":
                    script = this.gameObject.AddComponent<KingFuryCastAbility>();
                    break;
                case "KingArmour":
                    script = this.gameObject.AddComponent<KingArmourCastAbility>();
                    break;
                case "KingHeal":
                    script = this.gameObject.AddComponent<KingHealCastAbility>();
                    break;

                //KING SUMN ABILITIES
                case "Resilience Aura":
                    script = this.gameObject.AddComponent<ResilienceAura>();
                    break;
                case "Armour Corruption":
                    script = this.gameObject.AddComponent<CorruptionWarlockAttackAbility>();
                    break;
                case "Command":
                    script = this.gameObject.AddComponent<CommandAura>();
                    break;
                case "Swiftness":
                    script = this.gameObject.AddComponent<SwiftnessAura>();
                    break;
                    
                case "ShowSpellOnTarget":
                    script = this.gameObject.AddComponent<ShowSpellOnTargetEachAttackAbility>();
                    break;
                case "ShowArrowEffect":
                    script = this.gameObject.AddComponent<ShowTargetEffectAttackAbility>();
                    break;
                case "ShowEffectForCatWarrior":
                    script = this.gameObject.AddComponent<ShowEffectForCatWarrior>();
                    break;
                case "ShowSpellOnTargetAndSourceForRifleSoldier":
                    script = this.gameObject.AddComponent<ShowSpellOnTargetAndSourceForRifleSoldierAttackAbility>();
                    break;
                case "OnTargetEffectTankExplosion":
                case "OnTargetEffectHelicopterBullet":
                case "OnTargetEffectTurretBullet":
                case "OnTargetEffectGunShotBullet":
                case "OnTargetEffectSpaceShip":
                case "OnTargetEffectDroidPlane":
                case "OnTargetEffectSplash":
                case "OnTargetEffectCartCar":
                case "OnTargetEffectSword":
                case "OnTargetEffectEartherShaker":
                case "OnTargetEffectCorruption":
                case "OnTargetEffectOverClock":
                case "OnTargetEffectBlueSword":
                case "OnTargetEffectBlueDragon":
                case "OnTargetEffectRedDragon":
                case "OnTargetEffectGreenDragon":
                case "OnTargetEffectColdAttack":
                case "OnTargetEffectBlueFistPunch":
                case "OnTargetEffectFistPunch":
                case "OnTargetEffect":
                case "OnTargetEffectBlood":
                case "OnTargetEffectDragonAttack":
                case "OnTargetEffectBlueDragonAttack":
                case "OnTargetEffectGreenDragonAttack":
                    // All the OnTargetEffect names above share one component type and differ only
                    // in the particle path. For example, "OnTargetEffectSword" gives
                    // "SpellParticles/OnTargetEffectSword".
                    script = this.gameObject.AddComponent<ShowSpellOnTarget>();
                    // Set after AddComponent, so the new component's Awake has already run without
                    // it; only later callbacks such as Start see the path.
                    script._particlePath = "SpellParticles/" + spellName;
                    break;
                case "OnTargetEffectPoisonVenom":
                    // The poison venom effect uses its own component type instead of the shared
                    // ShowSpellOnTarget particle path.
                    script = this.gameObject.AddComponent<ShowVenomSpearOnTargetEffect>();
                    break;
                case "ShowKingNormalAttackEffect":
                    script = this.gameObject.AddComponent<ShowKingNormalAttackEffect>();
                    break;

                //CREEP
                case "CreepBashAbility":
                    script = this.gameObject.AddComponent<CreepBashAbility>();
                    break;
                case "CreepEvasionAbility":
                    script = this.gameObject.AddComponent<CreepEvasionAbility>();
                    break;
                case "CreepIncreaseDamageAttackAbility":
                    script = this.gameObject.AddComponent<CreepIncreaseDamageAttackAbility>();
                    break;
                case "CreepIncreaseHPAbility":
                    script = this.gameObject.AddComponent<CreepIncreaseHPAbility>();
                    break;
                case "CreepIncreaseSpeedAttackAbility":
                    script = this.gameObject.AddComponent<CreepIncreaseSpeedAttackAbility>();
                    break;
                case "CreepReduceAttackSpeedAbility":
                    script = this.gameObject.AddComponent<CreepReduceAttackSpeedAbility>();
                    break;
                case "CreepReduceMoveSpeedAbility":
                    script = this.gameObject.AddComponent<CreepReduceMoveSpeedAbility>();
                    break;
                case "CreepDamageReductionAttackAbility":
                    script = this.gameObject.AddComponent<CreepDamageReductionAttackAbility>();
                    break;
                case "Immunity":
                    // Sets a flag on the unit instead of adding a component. script stays null, so
                    // nothing joins _spells for this name.
                    this._unitscript._isImmunity = true;
                    break;
                case "CreepSpellResistanceAbility":
                case "SpellResistance":
                    // Two names map to the same component. A list with both adds two
                    // CreepSpellResistanceAbility components, since repeats are only caught by
                    // name.
                    script = this.gameObject.AddComponent<CreepSpellResistanceAbility>();
                    break;
                case "LifeSteal":
                    script = this.gameObject.AddComponent<CreepLifeStealAttackAbility>();
                    break;
                //DARK LORD
                case "CloneDarkLord":
                    script = this.gameObject.AddComponent<CloneForDarkLord>();
                    break;
                case "FissureDarkLord":
                    script = this.gameObject.AddComponent<FissureCastAbilityForDarkLord>();
                    break;
            }

            // Shared wiring for whichever component the switch chose. It happens after
            // AddComponent, so these values are not visible in that component's Awake.
            if(script != null){
                
#line 368 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
                script._gameUnitscript = this._unitscript;
                script._spellDoc = spellDoc;
                // Stores whatever _gameManager holds at this moment. If the unit assigns it later,
                // an ability created now keeps the earlier value.
                script._gameManager = this._unitscript._gameManager;
#line 371 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
                _spells.Add(script);
            }
#line 374 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
        }

#line 376 "Assets/Scripts/Abilities/AbilityScripts/SpellManager.cs"
    }
}
