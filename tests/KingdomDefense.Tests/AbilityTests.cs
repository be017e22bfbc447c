/*
 * Plays Kid-mode games through the same command strings a player's input gives ("click", "tap",
 * "wait"), builds units that carry a chosen spell, and checks that each spell's effect shows in
 * unit and creep fields. Build puts the spell's base unit in the first offer, pays for it, places
 * it on an "x z" cell and upgrades it when only the upgrade carries the spell. FightUntil then
 * starts the first level and steps game time until a condition holds. Tests that must see script
 * errors wrap their steps in Logged, which captures standard error. Each test makes its own Game,
 * and the "Engine" collection keeps xUnit from running these tests in parallel with others in that
 * collection.
 */
using System.Linq;
using KingdomDefense;
using UnityEngine;
using Xunit;

namespace KingdomDefense.Tests
{
    [Collection("Engine")]
    public class AbilityTests
    {
        // Builds, through the offer and the map, the player unit whose prefab carries the spell (its base
        // unit then the upgrade when only the upgrade carries it).
        private static GameBaseUnitScript Build(Game game, string spell, string cell)
        {
            // Base prefabs are searched before upgrades, so a spell that a base unit carries picks
            // that base unit. First throws when no prefab lists the spell.
            GameBaseUnitScript carrier = game.Manager._playerUnitsFromResource.Concat(game.Manager._upgradePlayerUnitsFromResource)
                .Select(p => p.GetComponent<GameBaseUnitScript>()).First(u => u._spellNameList.Contains(spell));
            // Only base units can be placed from the offer, so the carrier is mapped back to the
            // base prefab that shares its _linkName.
            GameBaseUnitScript unit = game.Manager._playerUnitsFromResource.Select(p => p.GetComponent<GameBaseUnitScript>()).First(u => u._linkName == carrier._linkName);
            // Overwrites the first offered slot so that UIBuildSelectUnitButton0 offers this unit.
            game.Manager._randomPlayerUnitList[0] = unit._prefabName;
            game.Player._TotalCurrentGoldValue = 5000;
            // The button may toggle a panel that is already open, so it is clicked a second time
            // when the first offer button is still hidden.
            game.Do("click BuildUnitControlButton");
            if (!game.Shown("BuildUnitPanel/UIBuildSelectUnitButton0"))
                game.Do("click BuildUnitControlButton");
            // The cell is tapped after a 0.6-second wait, as world "x z" coordinates.
            game.Do("click UIBuildSelectUnitButton0", "click UIBuildSelectUnitButton0", "wait 0.6", "tap " + cell);
            // This is a reference comparison: the two differ only when the spell came from an
            // upgrade prefab.
            if (carrier != unit)
                game.Do("click UpgradeUnitButton");
            // The newest entry of _playerUnits is taken as the placed or upgraded unit, and the
            // assert confirms it carries the spell.
            GameBaseUnitScript built = game.Manager._playerUnits.Last().GetComponent<GameBaseUnitScript>();
            Assert.Contains(spell, built._spellNameList);
            return built;
        }

        // Plays the first level until the condition holds or a minute has passed.
        private static void FightUntil(Game game, System.Func<bool> condition)
        {
            game.Do("click StartGameLevelButton", "wait 2");
            // 300 steps of 0.2 seconds cap the loop at 60 seconds of game time. A timeout does not
            // fail here; the asserts that follow report it.
            for (int i = 0; i < 300 && !condition(); i++)
                game.Do("wait 0.2");
        }

        private static System.Collections.Generic.IEnumerable<GameBaseUnitScript> Creeps(Game game)
        {
            // Where(c => c) drops null entries, and any others the Object-to-bool conversion
            // rejects, before their scripts are read.
            return game.Manager._CreepLevelUnits.Where(c => c).Select(c => c.GetComponent<GameBaseUnitScript>());
        }

        private static bool AnyCreep(Game game, System.Func<GameBaseUnitScript, bool> test)
        {
            return Creeps(game).Any(test);
        }

        [Fact]
        public void AttackAbilitiesStunAndRaiseTheAttack()
        {
            Game game = Game.New(GameLevelMode.Kid);
            Build(game, "Club Smash", "1 16");
            GameBaseUnitScript berserker = Build(game, "Berserk", "-3 16");
            berserker._currentHealth = berserker._maxHealth / 2;

            // The loop waits for both effects at once: a creep with a positive _disabledCountDown
            // and any attack-speed bonus on the berserker. The asserts then demand a bonus of at
            // least 0.4.
            FightUntil(game, () => AnyCreep(game, c => c._disabledCountDown > 0) && berserker._attackSpeedExtra > 0);
            Assert.True(AnyCreep(game, c => c._disabledCountDown > 0));
            Assert.True(berserker._attackSpeedExtra >= 0.4f);
        }

        [Fact]
        public void EvasionMakesTheAttackersMiss()
        {
            Game game = Game.New(GameLevelMode.Kid);
            GameBaseUnitScript unit = Build(game, "Evasion", "1 16");
            // The chance is set to 100 so that, per the final assert, no attack may lower the
            // unit's health.
            unit.GetComponent<EvasionAttackAbility>()._evasionChance = 100;

            // Waits until some creep is attacking this unit, then lets five more seconds of
            // attacks pass before comparing health.
            FightUntil(game, () => AnyCreep(game, c => c._isAttacking && c._closestAttackingEnemy == unit.gameObject));
            game.Do("wait 5");
            Assert.Equal(unit._maxHealth, unit._currentHealth);
        }

        [Fact]
        public void CommandAuraRaisesTheDamageOfUnitsAround()
        {
            Game game = Game.New(GameLevelMode.Kid);
            GameBaseUnitScript commander = Build(game, "Command", "1 16");
            // The ally stands two cells from the commander at 3 16. Both damage bonuses must reach
            // at least 0.15.
            GameBaseUnitScript ally = Build(game, "Club Smash", "3 16");

            FightUntil(game, () => ally._attackDamagExtra > 0);
            Assert.True(commander._attackDamagExtra >= 0.15f);
            Assert.True(ally._attackDamagExtra >= 0.15f);
        }

        [Fact]
        public void StormBoltIsCastWithManaAndStunsItsTarget()
        {
            Game game = Game.New(GameLevelMode.Kid);
            Build(game, "Storm Bolt", "1 16");

            // The living creeps get a health no hit can take, so the bolt's target still lives when the bolt lands.
            FightUntil(game, () =>
            {
                // Runs at every check, so creeps that spawn later get the health too. Dead creeps,
                // with health 0 or below, are left alone.
                foreach (GameBaseUnitScript creep in Creeps(game).Where(c => c._currentHealth > 0))
                    creep._currentHealth = creep._maxHealth = 100000;
                // The condition needs a creep whose stun still has more than 4 seconds to run.
                return AnyCreep(game, c => c._disabledCountDown > 4f);
            });
            Assert.True(AnyCreep(game, c => c._disabledCountDown > 4f));
        }

        [Fact]
        public void AreaSpellsHitEachTargetWithTheCastersAttackType()
        {
            Game game = Game.New(GameLevelMode.Kid);
            GameBaseUnitScript paladin = Build(game, "White Fire", "-7 16");
            GameBaseUnitScript mage = Build(game, "Blue Breath Fire", "-9 16");
            GameBaseUnitScript pierce = Build(game, "Club Smash", "7 16");
            GameBaseUnitScript normal = Build(game, "Club Smash", "9 16");
            // Both targets come from the same Club Smash prefab, so after this only their
            // _attackType differs.
            pierce._attackType = AttackType.Pierce;
            normal._attackType = AttackType.Normal;

            // Two targets alike but for their own attack type take the same damage.
            foreach (BaseAbility spell in new BaseAbility[] { paladin.GetComponent<WhiteFireAttackAbility>(), mage.GetComponent<BlueBreathFireAttackAbility>() })
            {
                // The chained assignment gives both targets the same full health at the start of
                // each round.
                pierce._currentHealth = normal._currentHealth = normal._maxHealth = pierce._maxHealth;
                // The targets go straight into the caster's area-target list, and Attack is called
                // directly rather than through the fight loop.
                spell._gameUnitscript._aoespelltargetEnemyList.AddRange(new[] { pierce.gameObject, normal.gameObject });
                spell._gameUnitscript._closestAttackingEnemy = game.Player.GetKingScript().gameObject;
                spell.Attack();
                game.Do("wait 2");
                Assert.True(pierce._currentHealth < pierce._maxHealth);
                // The healths must agree to 3 decimal places, so the damage may not depend on the
                // target's own attack type.
                Assert.Equal(pierce._currentHealth, normal._currentHealth, 3);
            }
        }

        // A Kid level just begun: the unit built at 1 16, and a creep of the level.
        private static GameBaseUnitScript LevelCreep(Game game, out GameBaseUnitScript unit)
        {
            // Builds a Club Smash unit, starts the level and waits 2 seconds. It returns the first
            // living creep, and First throws if none has spawned.
            unit = Build(game, "Club Smash", "1 16");
            game.Do("click StartGameLevelButton", "wait 2");
            return Creeps(game).First(c => c._currentHealth > 0);
        }

        [Fact]
        public void CreepSpellsWithoutADocumentTakeTheirDefaultsAndTheirBuffsRunOut()
        {
            Game game = Game.New(GameLevelMode.Kid);
            GameBaseUnitScript enemy;
            GameBaseUnitScript creep = LevelCreep(game, out enemy);
            string log = Logged(() =>
            {
                // Each spell gets an empty second argument and no document. The asserts below
                // check the values they then take: 0.1 life steal, a particle object and 0.85
                // spell resistance.
                creep.AddSpell("LifeSteal", "");
                creep.AddSpell("CreepIncreaseHPAbility", "");
                creep.AddSpell("SpellResistance", "");
                game.Do("wait 0.1");
            });
            // Logged captured standard error, so any exception text written during the adds fails
            // the test.
            Assert.DoesNotContain("Exception", log);
            Assert.Equal(0.1f, creep._lifeSteal);
            Assert.NotNull(creep.GetComponent<CreepIncreaseHPAbility>()._spellParticleGameObject);

            creep._aoespelltargetEnemyList.Add(enemy.gameObject);
            // Resistance is applied through Attack, with the built unit as the only area target.
            creep.GetComponent<CreepSpellResistanceAbility>().Attack();
            Assert.Equal(0.85f, creep._spellResistance, 3);

            // A 0.5-second countdown runs out within the one-second wait, after which life steal
            // must be back to 0.
            creep._lifeStealCountDown = 0.5f;
            game.Do("wait 1");
            Assert.Equal(0, creep._lifeSteal);
        }

        [Fact]
        public void ACreepDamageSpellOfAHundredPercentHitsOnEveryAttack()
        {
            Game game = Game.New(GameLevelMode.Kid);
            GameBaseUnitScript target;
            GameBaseUnitScript creep = LevelCreep(game, out target);
            // Unlike the spells above, this one gets a document: 100 percent, or 1 as a decimal.
            creep.AddSpell("CreepIncreaseDamageAttackAbility", "", new SpellDocument { ActualValueInPercentage = 100, ActualValueInDecimal = 1 });
            game.Do("wait 0.1");
            creep._closestAttackingEnemy = target.gameObject;
            // Raising the health keeps ten hits from killing the target, and each pass requires
            // Attack to lower it.
            target._maxHealth = 100000;
            target._currentHealth = target._maxHealth;

            for (int i = 0; i < 10; i++)
            {
                float health = target._currentHealth;
                creep.GetComponent<CreepIncreaseDamageAttackAbility>().Attack();
                Assert.True(target._currentHealth < health);
            }
        }

        // What the engine logs to standard error (a script's exception, a message with no receiver) while the action runs.
        private static string Logged(System.Action action)
        {
            // The old error writer is restored in finally, so Console.Error is put back even when
            // the action throws. The captured text is returned only when the action completes.
            System.IO.TextWriter error = System.Console.Error;
            System.IO.StringWriter log = new System.IO.StringWriter();
            System.Console.SetError(log);
            try
            {
                action();
            }
            finally
            {
                System.Console.SetError(error);
            }
            return log.ToString();
        }

        [Fact]
        public void SwiftnessBesideASoldAndAnUpgradedUnitMagesAndACrossbowmanPlayALevelWithNoScriptError()
        {
            Game game = Game.New(GameLevelMode.Kid);
            string log = Logged(() =>
            {
                Build(game, "Swiftness", "0 16");
                Build(game, "Club Smash", "-2 16");
                // Sells right after the build at -2 16, confirming with the yes button.
                game.Do("click SellButton", "click SellYesButton");
                Build(game, "Club Smash", "2 16");
                // Build upgrades only for spells that an upgrade carries, so this unit is upgraded
                // by an explicit click.
                game.Do("click UpgradeUnitButton");
                Build(game, "Storm Bolt", "4 16");
                Build(game, "Over Clocking", "-4 16");
                GameBaseUnitScript crossbowman = Build(game, "GunFire1", "0 18");
                FightUntil(game, () => crossbowman._isAttacking);
                // Kills the crossbowman once it fights, then plays on until the game is back in
                // the build phase.
                crossbowman._currentHealth = 0;
                FightUntil(game, () => game.Manager._gameStatusMode == GameStatusMode.Build);
            });
            Assert.DoesNotContain("Exception", log);
            Assert.DoesNotContain("has no receiver", log);
            // Per Bot, the first level runs while _CurrentLevel is 0, so 1 means the game moved
            // past it.
            Assert.Equal(1, game.Player._CurrentLevel);
        }

        // A Kid level whose one unit has fallen, so the King fights alone with his spell panel open.
        private static Game KingFightsAlone()
        {
            Game game = Game.New(GameLevelMode.Kid);
            // Places the default first offer at 1 16 without Build and starts the level.
            game.Do("click UIBuildSelectUnitButton0", "click UIBuildSelectUnitButton0", "wait 0.6", "tap 1 16", "click StartGameLevelButton", "wait 2");
            // Killing the only unit leaves the King to face the creeps.
            game.Manager._playerUnits[0].GetComponent<GameBaseUnitScript>()._currentHealth = 0;
            KingPlayerUnitScript king = game.Player.GetKingScript();
            // Waits up to 60 seconds for the King to be attacking with more than one living creep
            // in his list.
            for (int i = 0; i < 300 && !(king._isAttacking && king._attackingEnemyList.Count(GameBaseUnitScript.IsAlive) > 1); i++)
                game.Do("wait 0.2");
            return game;
        }

        [Fact]
        public void ACreepSpellFromTheConfigIsOnEveryCreepOfItsLevelWithItsDrawnValue()
        {
            Game game = Game.New(GameLevelMode.Kid);
            // Fixing the level-1 draw to index 0 makes the spell known, and the test requires it
            // to be CreepEvasionAbility.
            CreepSpellForLevelDocument level1 = game.Manager._creepSpellForLevelList.First(d => d.PhysicalLevel == 1);
            level1.SelectedSpellIndex = 0;
            SpellDocument spell = level1.SpellList[0];
            Assert.Equal("CreepEvasionAbility", spell.SpellName);
            game.Do("click UIBuildSelectUnitButton0", "click UIBuildSelectUnitButton0", "wait 0.6", "tap 1 16");
            // The label joins the first creep prefab's _name and the spell's Description after
            // "Name/Ability: ".
            Assert.Equal("Name/Ability: " + game.Manager._creepsUnitsFromResource[0].GetComponent<CreepUnitScript>()._name + "/" + spell.Description,
                game.Text("BuildUnitControlPanel/LevelNameText"));

            game.Do("click StartGameLevelButton", "wait 2");
            // Only objects whose names start with LevelCreep are checked.
            GameObject[] creeps = game.Manager._CreepLevelUnits.Where(c => c.name.StartsWith("LevelCreep")).ToArray();
            Assert.NotEmpty(creeps);
            Assert.All(creeps, c => Assert.Equal(spell.ActualValueInPercentage, c.GetComponent<CreepEvasionAbility>()._evasionChance));
            // InRange is inclusive, so the drawn percentage must lie from 5 to 10.
            Assert.InRange(spell.ActualValueInPercentage, 5, 10);
        }

        [Fact]
        public void KingStompSpendsAChargeStunsTheAttackersAndCoolsDown()
        {
            Game game = KingFightsAlone();
            KingPlayerUnitScript king = game.Player.GetKingScript();
            Assert.True(game.Shown("KingSpellPanel/StompButton"));
            Assert.Equal("Stomp 40", game.Text("StompButton"));

            game.Do("click StompButton");
            // The button is disabled as soon as it is clicked.
            Assert.False(game.Interactable("StompButton"));
            // The charge may not drop at the click itself, so the loop waits up to 10 seconds for
            // the count to leave 40.
            for (int i = 0; i < 100 && king._stompSpellCount == 40; i++)
                game.Do("wait 0.1");
            Assert.Equal(39, king._stompSpellCount);
            Assert.Contains(king._attackingEnemyList.Where(GameBaseUnitScript.IsAlive), c => c.GetComponent<GameBaseUnitScript>()._disabledCountDown > 0);

            // After 7 more seconds the cooldown must be over and the text must show the 39 charges
            // left.
            game.Do("wait 7");
            Assert.True(game.Interactable("StompButton"));
            Assert.Equal("Stomp 39", game.Text("StompButton"));
        }
    }
}
