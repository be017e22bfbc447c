/*
 * When the unit's mana is full, spawns a weakened copy with half health and half damage. The copy
 * is moved 2 units sideways and kept within x -10 to 10, given an unreachable max mana, tracked in
 * _tmpObjectList and destroyed after 30 seconds. CompleteLevel destroys any copies still alive.
 */
using UnityEngine;
using System.Collections;
using KingdomDefense;
using System.Collections.Generic;

namespace KingdomDefense
{

    internal class CloneCastAbility : CastAbility
    {
        public override void EndAttackIntervalStage()
        {
            _gameUnitscript.gameObject.BroadcastMessage("StopParticle");
        }
        public override void Attack()
        {
            if (_gameUnitscript._currentMana >= _gameUnitscript._maxMana)
            {
                _gameUnitscript._currentMana = 0;
                GameObject newClone = Instantiate(_gameUnitscript.gameObject);
                Vector3 pos = _gameUnitscript.gameObject.transform.position;

                GameBaseUnitScript tmpGameUnitScript = newClone.GetComponent<GameBaseUnitScript>();
                tmpGameUnitScript._maxHealth = tmpGameUnitScript._maxHealth / 2;
                tmpGameUnitScript._currentHealth = tmpGameUnitScript._currentHealth / 2.0f;
                tmpGameUnitScript._attackDamagePerHitLow = tmpGameUnitScript._attackDamagePerHitLow / 2;
                tmpGameUnitScript._attackDamagePerHitHigh = tmpGameUnitScript._attackDamagePerHitHigh / 2;

                // Past x 8 the copy moves left and below x -8 it moves right; otherwise
                // subtracting -2 also moves it right. For example, x 9 gives 7 and x 0 gives 2.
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
                    pos.x -= -2;
                }
                pos.x = Mathf.Clamp(pos.x, -10, 10);
                newClone.transform.position = pos;

                // An int.MaxValue max mana keeps the copy's mana below its maximum, so a full-mana
                // check on it never passes.
                tmpGameUnitScript._maxMana = int.MaxValue;
                _tmpObjectList.Add(newClone);
                Destroy(newClone,30);
            }
        }
        public IEnumerator ResetAttackPartical(float delay)
        {
            yield return new WaitForSeconds(delay);
            ResetPosition();
            _gameUnitscript.gameObject.BroadcastMessage("StopParticle");
        }

        public override void CompleteLevel()
        {
            foreach (var clone in _tmpObjectList)
            {
                if (clone != null)
                {
                    Destroy(clone);
                }
            }
        }
    }
}
