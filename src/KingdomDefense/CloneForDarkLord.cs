/*
 * Dark lord clone spell driven by its own local mana, which starts at 10 of 45 and grows by frame
 * time in CastAbility.Update. A cast spawns two weakened copies on either side. After 1.5 seconds,
 * player units and the king stop targeting this object and the original shifts 2 units along z.
 * After 3.5 seconds it moves back to the position saved in _previousPos.
 */
using System;
using UnityEngine;

namespace KingdomDefense
{
    class CloneForDarkLord : CastAbility
    {
        Vector3 _previousPos;
        protected override void Start()
        {
            base.Start();
            // Clearing _setDefault stops the first Update from copying the unit's mana, so these
            // local values are used. A later Initialise sets it back to true.
            _setDefault = false;
            _currentMana = 10.0f;
            _maxMana = 45.0f;

        }
        /// <summary>
        /// Checks local mana, not the unit's. Starting at 10, the first cast comes after about 35
        /// seconds of Update time, and later casts need 45 seconds each.
        /// </summary>
        public override void Attack()
        {
            if (_currentMana >= _maxMana)
            {
                _currentMana = 0;
                Clone(_gameUnitscript, -4);
                Clone(_gameUnitscript, 4);
                // The 1.5 s step must run before the 3.5 s step because it saves the position that
                // ResetToOldPosition restores.
                StartCoroutine(GenericMethodVoidCallDelay(1.5f, ResetClosestAttackForEnemy));
                StartCoroutine(GenericMethodVoidCallDelay(3.5f, ResetToOldPosition));
            }
        }
        /// <summary>
        /// Copies the unit with half health, a third of its damage and no disable time. It disables
        /// the listed ability and manager components on the copy if present, clears its spell names
        /// and destroys it after 10 seconds. It also zeroes the original unit's mana.
        /// </summary>
        void Clone(GameBaseUnitScript gameScript, float xoffset)
        {
            gameScript._currentMana = 0;
            GameObject newClone = Instantiate(gameScript.gameObject);
            Vector3 pos = gameScript.gameObject.transform.position;

            GameBaseUnitScript tmpGameUnitScript = newClone.GetComponent<GameBaseUnitScript>();
            tmpGameUnitScript._maxHealth = tmpGameUnitScript._maxHealth / 2;
            tmpGameUnitScript._currentHealth = tmpGameUnitScript._currentHealth / 2.0f;
            tmpGameUnitScript._attackDamagePerHitLow = tmpGameUnitScript._attackDamagePerHitLow / 3;
            tmpGameUnitScript._attackDamagePerHitHigh = tmpGameUnitScript._attackDamagePerHitHigh / 3;
            tmpGameUnitScript._disabledCountDown = 0;


            if (tmpGameUnitScript.GetComponent<SpellManager>() != null)
            {
                tmpGameUnitScript.GetComponent<SpellManager>().enabled = false;
            }
            if (tmpGameUnitScript.GetComponent<FissureCastAbility>() != null)
            {
                tmpGameUnitScript.GetComponent<FissureCastAbility>().enabled = false;
            }
            if (tmpGameUnitScript.GetComponent<EvasionAttackAbility>() != null)
            {
                tmpGameUnitScript.GetComponent<EvasionAttackAbility>().enabled = false;
            }
            if (tmpGameUnitScript.GetComponent<CloneForDarkLord>() != null)
            {
                tmpGameUnitScript.GetComponent<CloneForDarkLord>().enabled = false;
            }
            // Near the right edge (x above 8) the clone goes 2 left and near the left edge 2 right;
            // otherwise it goes half of xoffset to its own side.
            if (10 - pos.x < 2)
            {
                pos.x -= 2;
            }
            else if (-10 - pos.x > -2)
            {
                pos.x += 2;
            }
            else
            {
                // For example, from x 0 the -4 clone goes to -2 and the 4 clone goes to 2.
                pos.x += xoffset / 2;
            }
            tmpGameUnitScript._spellNameList.Clear();
            newClone.transform.position = pos;

            tmpGameUnitScript._maxMana = Int32.MaxValue;
            _tmpObjectList.Add(newClone);
            // If the game manager has an EnemyControlTracker, its king target is cleared once per
            // copy.
            if (_gameManager.gameObject.GetComponent<EnemyControlTracker>())
            {
                _gameManager.gameObject.GetComponent<EnemyControlTracker>()._targetEnemyForKing = null;
            }
            Destroy(newClone, 10.0f);
        }
        /// <summary>
        /// Restores the position saved by ResetClosestAttackForEnemy. If it ran first, it would use
        /// the default zero vector.
        /// </summary>
        private void ResetToOldPosition()
        {
            _gameUnitscript.gameObject.transform.position = _previousPos;
        }
        /// <summary>
        /// Removes this object as the closest enemy of every living player unit, and of the king if
        /// it is attacking. It then saves the current position and shifts the unit 2 units along z.
        /// </summary>
        private void ResetClosestAttackForEnemy()
        {
            foreach (var item in _gameManager._playerUnits)
            {
                if (!GameBaseUnitScript.IsDead(item))
                {
                    if (item.GetComponent<GameBaseUnitScript>()._closestAttackingEnemy == gameObject)
                    {
                        item.GetComponent<GameBaseUnitScript>()._closestAttackingEnemy = null;
                    }
                }
            }
            if (_gameManager._player.GetKingScript()._isAttacking && _gameManager._player.GetKingScript()._closestAttackingEnemy == gameObject)
            {
                _gameManager._player.GetKingScript()._closestAttackingEnemy = null;                
            }
           

            var pos = _gameUnitscript.gameObject.transform.position;
            _previousPos = pos;
            pos.z += 2;
            _gameUnitscript.gameObject.transform.position = pos;
        }
    }
}
