using System.Collections.Generic;
using System.Linq;
using KingdomDefense;

namespace KingdomDefense.Tests
{
    // Plays a game as a player would: in each build phase it spends the gold on the offered units,
    // placing them row by row in front of the King, then starts the level. A player who builds nothing
    // still needs the one unit without which the first level cannot start.
    internal static class Bot
    {
        private static IEnumerable<string> Cells()
        {
            for (int z = 24; z >= -14; z -= 2)
                for (int x = -9; x <= 9; x += 2)
                    yield return x + " " + z;
        }

        public static void Build(Game game, IEnumerator<string> cells, int most)
        {
            game.Do("wait 0.2");
            while (true)
            {
                if (!game.Shown("BuildUnitPanel/UIBuildSelectUnitButton0"))
                    game.Do("click BuildUnitControlButton");
                int offer = Enumerable.Range(0, 4).Reverse().FirstOrDefault(i => game.Interactable("UIBuildSelectUnitButton" + i), -1);
                if (offer < 0 || most-- <= 0 || !cells.MoveNext())
                    return;
                game.Do("click UIBuildSelectUnitButton" + offer, "click BuildActionButton", "wait 0.6", "tap " + cells.Current);
            }
        }

        // Plays until the game is over or the time runs out; true when it was won.
        public static bool Play(Game game, bool buildUnits, float maxSeconds = 3600)
        {
            return Play(game, buildUnits, maxSeconds, int.MaxValue);
        }

        // Builds and plays until the build phase of the given level (0-based).
        public static void PlayTo(Game game, int level)
        {
            Play(game, true, 3600, level);
            game.Do("wait 0.2");
        }

        private static bool Play(Game game, bool buildUnits, float maxSeconds, int untilLevel)
        {
            IEnumerator<string> cells = Cells().GetEnumerator();
            for (float t = 0; t < maxSeconds && !game.Player._GameOver; t += 1)
            {
                if (game.Player._CurrentLevel >= untilLevel && game.Manager._gameStatusMode == GameStatusMode.Build)
                    return false;
                if (game.Manager._gameStatusMode == GameStatusMode.Build)
                {
                    if (buildUnits || game.Player._CurrentLevel == 0)
                        Build(game, cells, buildUnits ? 100 : 1);
                    game.Do("wait 4.5", "click StartGameLevelButton");
                }
                game.Do("wait 1");
            }
            return game.Player._Winning;
        }
    }
}
