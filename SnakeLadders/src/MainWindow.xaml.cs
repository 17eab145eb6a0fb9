/*
 * Joins the board, the die roller and the start controls into one game loop. The constructor fills
 * the player-count lists, builds one experience button per die face, hands the board its callbacks
 * and the die roller its Roll and Stop actions, and then opens in the pregame state. NewGame
 * checks the counts, sets up the board and starts the first turn. A roll goes through
 * SetDieRolling, which hides the buttons, plays the dice sound and blinks the die. DieRolled ends
 * the turn and brings the buttons back unless the game has returned to the pregame. Each user
 * action runs inside a WinCommon exception-logging wrapper.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Utility;

namespace SnakeLadders
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml: joins the board, the dice and the start controls.
    /// </summary>
    public partial class MainWindow : Window
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public MainWindow()
        {
            InitializeComponent();

            // The range runs from 0 to MAX_NUMBER_OF_PLAYERS_PER_GAME, so each list's
            // SelectedIndex equals the count chosen, which NewGame relies on.
            HumanCount.ItemsSource = Enumerable.Range(0, Constants.MAX_NUMBER_OF_PLAYERS_PER_GAME + 1);
            ComputerCount.ItemsSource = HumanCount.ItemsSource;
            HumanCount.SelectedIndex = 1;
            ComputerCount.SelectedIndex = 1;
            // One button per die face; button i plays a roll of i+1.
            for (int i = 0; i < Constants.MAX_TILE_TYPE_NUMBER; i++)
            {
                // The button's Tag holds the face index 0 to 5. Buttons start disabled, and the
                // board reaches each one through the index lookup passed to FixedInit.
                Button expButton = new Button { Content = (i + 1).ToString(), Tag = i, IsEnabled = false };
                expButton.Click += ExperienceButton_Click;
                ExperiencePanel.Children.Add(expButton);
            }

            Board.FixedInit(AddRandomExperience,
                aIdx => (Button)ExperiencePanel.Children[aIdx],
                ReturnToPreGame,
                SetPlayerLbl,
                SetDieRolling);
            // The blinks register their names in this window.
            DieRoller.SetWindow(this);
            // Roll passes -99 to HumanRoll, while experience buttons pass -(index + 1), from -1 to
            // -6, so the two kinds of call never share a value.
            DieRoller.Init(() => WinCommon.ButtonActionExceptionLogging(() => Board.HumanRoll(-99), "MainWindow.Roll", "Roll"),
                () => WinCommon.ButtonActionExceptionLogging(ReturnToPreGame, "MainWindow.Stop", "Stop"));
            // Runs last, after the board and dice are set up, so the window opens in the pregame
            // state.
            ReturnToPreGame();
        }

        private void NewGame_Click(object sender, RoutedEventArgs e)
        {
            WinCommon.ButtonActionExceptionLogging(NewGame, "MainWindow.NewGame_Click", "New Game");
        }

        private void NewGame()
        {
            int humans = HumanCount.SelectedIndex;
            int computers = ComputerCount.SelectedIndex;
            // BoardUc.Init fails with more players than it has slots.
            if (humans + computers < 1 || humans + computers > Constants.MAX_NUMBER_OF_PLAYERS_PER_GAME)
            {
                MessageBox.Show("Choose 1 to " + Constants.MAX_NUMBER_OF_PLAYERS_PER_GAME + " players in all.", "New Game");
                return;
            }
            logger.Info("NewGame: humans=" + humans + ", computers=" + computers);
            Board.Init(humans, computers);
            StartPanel.IsEnabled = false;
            DieRoller.SetButtons(GameState.Started);
            Board.StartTurn();
        }

        private void ExperienceButton_Click(object sender, RoutedEventArgs e)
        {
            // The Tag comes back as an object, so it is cast before use: the button "3" has Tag 2
            // and sends -3.
            WinCommon.Arg1ExceptionLogging(aIdx => Board.HumanRoll(-((int)aIdx + 1)), ((Button)sender).Tag,
                "MainWindow.ExperienceButton_Click", "Experience");
        }

        private void About_Click(object sender, RoutedEventArgs e)
        {
            WinCommon.ButtonActionExceptionLogging(() => new AboutWindow().ShowDialog(), "MainWindow.About_Click", "About");
        }

        private void AddRandomExperience(Player aPlayer)
        {
            // RollDie's result minus one picks the Experience slot, so a roll of 6 sets slot 5.
            aPlayer.Experience[Utility.RollDie() - 1] = true;
        }

        private void SetPlayerLbl(Player.Side aSide, Brush aBrush)
        {
            PlayerLbl.Content = aSide + " is on turn";
            PlayerLbl.Foreground = aBrush;
        }

        /// <summary>
        /// Shows the roll on die 1 and blinks it; the buttons stay hidden until the blink ends.
        /// </summary>
        private void SetDieRolling(int aRoll, string aRollType)
        {
            logger.Info("SetDieRolling: " + aRollType + " a " + aRoll);
            DieRoller.SetButtons(GameState.JustRolled);
            Utility.SoundManager.Play(Utility.SOUND_DICE);
            // Only die 1 shows the roll, and the others get -1. DieRolled runs when the blink
            // ends.
            DieRoller.Set4Dice(aRoll, -1, -1, -1, DieRolled);
        }

        private void DieRolled(object aDice)
        {
            WinCommon.Arg1ExceptionLogging(aArg =>
            {
                Board.EndTurn();
                // Still running unless the turn was won: the pregame puts every player at -1.
                if (Board.mPlayers[Board.mCurPlayerIdx].CurrentPosition >= 0)
                {
                    DieRoller.SetButtons(GameState.Started);
                }
            }, aDice, "MainWindow.DieRolled", "End of roll");
        }

        private void ReturnToPreGame()
        {
            // The board goes to the pregame before the boxes, dice and buttons are reset, and the
            // start panel is enabled last so a new game can be chosen.
            Board.SetToPregame();
            Board.SetBlackBoxVisibility(Constants.BlackBoxVisibilyCode.SHOW_THE_BOXES);
            DieRoller.Set4Dice();
            DieRoller.SetButtons(GameState.NotStarted);
            StartPanel.IsEnabled = true;
        }
    }
}
