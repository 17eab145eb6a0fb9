/*
 * A user control that draws the board, holds one Player per slot and runs each turn. FixedInit
 * must come first: it stores the host callbacks, creates the slots, lays out a tile and a dark
 * overlay per board position and puts every slot into the pregame. Init then seats humans before
 * computers and gives the first turn to slot 0. In a turn, StartTurn shows the player; a click or
 * a delayed ComputerTurn calls PlayTurn, which moves the piece through CheckSnakesOrLadders and
 * passes the roll to the die callback. EndTurn then either ends the game or moves on to the next
 * seated slot, where a CurrentPosition of -1 marks a slot out of the game and MyRound marks who
 * has rolled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace SnakeLadders
{
    /// <summary>
    /// Interaction logic for BoardUc.xaml
    /// </summary>
    public partial class BoardUc : UserControl
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Holds every tile rectangle and its overlay, two per board position, in creation order;
        /// MovePiece searches it by name and GetMovesCount returns its size, twice the board
        /// length.
        /// </summary>
        private List<Rectangle> Moves = new List<Rectangle>();

        /// <summary>
        /// Image counter for SetGameTiles, reset to -1 there so that tile i gets image i.
        /// </summary>
        private int images = -1;
        /// <summary>
        /// Index into mPlayers of the slot on turn; EndTurn advances it and ComputerTurn checks it
        /// against the player it was scheduled for.
        /// </summary>
        public int mCurPlayerIdx;
        /// <summary>
        /// One generator shared by every random roll through Player.SetRoll.
        /// </summary>
        private Random rand = new Random();
        /// <summary>
        /// Host callbacks stored by FixedInit; the turn methods call through them, so FixedInit has
        /// to run before Init or any turn.
        /// </summary>
        private Action<Player> mAddRandomExperience;
        private Func<int, Button> mGetExperienceButton;
        private Action mReturnToPreGame;
        private Action<Player.Side, Brush> mSetPlayerLbl;
        private Action<int, string> mSetDieRolling;
        /// <summary>
        /// One Player per slot, index 0 red, 1 white, 2 blue, matching SetLabelsFromIndex; slots
        /// stay in the list between games and only their type, flags and positions change.
        /// </summary>
        public List<Player> mPlayers;

        public BoardUc()
        {
            InitializeComponent();

            SetLowerMarkersInvisible();
        }

        internal Player GetActivePlayer()
        {
            // Returns the first slot with MyRound set; RollClick sets it only on mCurPlayerIdx, so
            // during PlayTurn this is the player on turn.
            for (int curPlayer=0; curPlayer < mPlayers.Count; curPlayer++)
            {
                if (mPlayers[curPlayer].MyRound)
                {
                    return mPlayers[curPlayer];
                }
            }

            // no active player
            return null;
        }

        public void FixedInit(Action<Player> aAddRandomExperience, 
            Func<int, Button> aGetExperienceButton, 
            Action aReturnToPreGame,
            Action<Player.Side, Brush> aSetPlayerLbl,
            Action<int, string> aSetDieRolling)
        {
            mPlayers = new List<Player>();
            mAddRandomExperience = aAddRandomExperience;
            mGetExperienceButton = aGetExperienceButton;
            mReturnToPreGame = aReturnToPreGame;
            mSetPlayerLbl = aSetPlayerLbl;
            mSetDieRolling = aSetDieRolling;
            // Side and piece image per slot, in the same order in which SetLabelsFromIndex maps
            // indexes to the red, white and blue controls.
            List<Tuple<Player.Side, string>> sidesAndImages = new List<Tuple<Player.Side, string>>{
                new Tuple<Player.Side, string>(Player.Side.RED, "pack://application:,,,/images/redPiece.png"),
                new Tuple<Player.Side, string>(Player.Side.WHITE, "pack://application:,,,/images/whitePiece.png"),
                new Tuple<Player.Side, string>(Player.Side.BLUE, "pack://application:,,,/images/bluePiece.png"),
                new Tuple<Player.Side, string>(Player.Side.NONE, "error")
            };

            // Every slot starts hidden and as PType.NONE; Init decides later which ones play.
            for (int curSide = 0; curSide < Constants.MAX_NUMBER_OF_PLAYERS_PER_GAME; curSide++)
            {
                AddPlayer(sidesAndImages[curSide], //player side and image path
                    curSide,    // current index
                    Player.PType.NONE,
                    false   // is not visible in default
                    );
            }

            foreach (Player p in mPlayers)
            {
                MyCanvas.Children.Add(p.PlayerRect);
                // Z-index 10 keeps the pieces above the tiles and overlays that SetGameTiles adds
                // after them, which would otherwise draw on top.
                Panel.SetZIndex(p.PlayerRect, 10);
            }

            SetGameTiles();
            SetToPregame();
        }

        public void Init(int aHumanPlayers, int aComputerPlayers)
        {
            int activePlayerIndex = 0;

            // ALL_VISIBLE is a code value, not a position: every rectangle, dark overlays
            // included, is shown until SetBlackBoxVisibility is called with a position.
            SetBlackBoxVisibility(Constants.BlackBoxVisibilyCode.ALL_VISIBLE);

            // Humans take the first slots and computers the next ones, so with 1 human and 2
            // computers red is human and white and blue are computers.
            for (int curPlayer = 0; curPlayer < aHumanPlayers; curPlayer++)
            {
                Player human = mPlayers[activePlayerIndex];
                StartPlayer(activePlayerIndex, human, Player.PType.HUMAN, true);
                // Set after StartPlayer, which clears all flags; each human starts owning
                // Experience index 1, a roll of 2, and each computer index 2, a roll of 3.
                human.Experience[1] = true;// hard code
                activePlayerIndex++;
            }

            for (int curPlayer = 0; curPlayer < aComputerPlayers; curPlayer++)
            {
                Player computer = mPlayers[activePlayerIndex];
                StartPlayer(activePlayerIndex, computer, Player.PType.COMPUTER, true);
                computer.Experience[2] = true;// hard code
                activePlayerIndex++;
            }

            // Only the one slot right after the seated players is reset here.
            if (activePlayerIndex < Constants.MAX_NUMBER_OF_PLAYERS_PER_GAME)
            {
                Player none = mPlayers[activePlayerIndex];
                StartPlayer(activePlayerIndex, none, Player.PType.NONE, false);
                activePlayerIndex++;
            }

            // The first turn belongs to slot 0, which is a human whenever aHumanPlayers is at
            // least 1.
            mCurPlayerIdx = 0;
            SetStartOfTurnLabels(mCurPlayerIdx, "Click to Roll");
            StartInstruc.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// return is number of moves
        /// </summary>
        /// <returns></returns>
        internal int GetMovesCount()
        {
            return Moves.Count;
        }

        #region initialization methods

        /// <summary>
        /// Create tile and black overlay square for each board position
        /// </summary>
        private void SetGameTiles()
        {
            // The first row sits at top 600 and each new row moves up one tile height.
            int left = 10;
            int top = 600;

            // y tracks the walk through a row: 1 to 10 while going right, 29 down to 20 while
            // going left; reaching 10 or 20 moves up a row and flips direction.
            int y = 0;
            images = -1;

            for (int i = 0; i < Constants.LEN_OF_LIST; i++)
            {
                // images equals i on every pass, so tile i shows image i.jpg.
                images++;//because of zero based counting
                ImageBrush tileBrush = new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri("pack://application:,,,/images/" + images + ".jpg"))
                };
                Rectangle tileRect = new Rectangle
                {
                    Height = Constants.TILE_HEIGHT,
                    Width = Constants.TILE_WIDTH,
                    Fill = tileBrush,
                    Stroke = Brushes.Black,
                    StrokeThickness = 1,
                    Name = "box" + i
                };
                // RegisterName throws if a name is already registered, so the tiles can be laid
                // out only once per control.
                this.RegisterName(tileRect.Name, tileRect);
                Moves.Add(tileRect);

                // A dark overlay with the same size, place and index as the tile;
                // SetBlackBoxVisibility hides or shows it to dim tiles out of reach.
                ImageBrush blackBrush = new ImageBrush();
                blackBrush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/images/blackFaint.png"));
                Rectangle blackRect = new Rectangle();
                blackRect.Height = Constants.TILE_HEIGHT;
                blackRect.Width = Constants.TILE_WIDTH;
                blackRect.Fill = blackBrush;
                blackRect.Stroke = Brushes.Black;
                blackRect.StrokeThickness = 1;
                blackRect.Name = "black" + i;
                this.RegisterName(blackRect.Name, blackRect);
                Moves.Add(blackRect);

                #region village bounding of placing new squares
                // Trace with tile width W: tiles 0 to 9 go right from 10+W to 10+10W; tile 10 gets
                // y 30, moves up and reuses 10+10W, so it sits above tile 9; tiles 11 to 19 run
                // back to 10+W; tile 20 then sits above 19 and the next row goes right again.
                if (y == 10)
                {
                    top = top - Constants.TILE_HEIGHT;
                    y = 30;
                }
                if (y == 20)
                {
                    top = top - Constants.TILE_HEIGHT;
                    y = 0;
                }
                // Going left places the tile before stepping, while going right steps before
                // placing; this order is what stacks the first tile of a row above the last tile
                // of the row below.
                if (y > 20)
                {
                    y--;
                    Canvas.SetLeft(tileRect, left);
                    Canvas.SetLeft(blackRect, left);
                    left = left - Constants.TILE_WIDTH;
                }
                if (y < 10)
                {
                    y++;
                    left = left + Constants.TILE_WIDTH;
                    Canvas.SetLeft(tileRect, left);
                    Canvas.SetLeft(blackRect, left);
                }
                #endregion village bounding of placing new squares

                Canvas.SetTop(tileRect, top);
                this.MyCanvas.Children.Add(tileRect);

                Canvas.SetTop(blackRect, top);
                this.MyCanvas.Children.Add(blackRect);
                // Overlays start hidden, so the whole board shows until a visibility code or
                // position is applied.
                blackRect.Visibility = Visibility.Hidden;
            }
        }
        #endregion

        #region utilities

        /// <summary>
        /// Returns the index t of an owned Experience side to play, meaning a roll of t+1, or -1
        /// for a random roll; an exact finish comes first, and near the end the highest owned side
        /// whose landing after snakes and ladders is not below the current tile comes next.
        /// </summary>
        internal int CheckExperience(Player pl)
        {
            //this function also works with fact there is no experience, if so retval is -1

            int newPos = pl.CurrentPosition;

            for (int t = 0; t < pl.Experience.Count; t++)
            {
                // The match must be exact, so a side that would pass the last tile is not chosen
                // here, even though PlayTurn would stop it on that tile.
                if (pl.Experience[t] == true && (newPos + t + 1) == (Constants.LEN_OF_LIST - 1))
                {
                    return t;
                }
            }

            // Further back from the last tile than the largest side value, only the exact-finish
            // check above applies.
            if (pl.CurrentPosition < (Constants.LEN_OF_LIST - 1) - Constants.MAX_TILE_TYPE_NUMBER)
            {
                return -1;
            }
            // From tile 90, index 3 (roll 4) reaches 94, which the table sends down to 74, so it
            // is skipped; index 2 reaches 93, which is not in the table, so 2 is returned if
            // owned.
            for (int t = pl.Experience.Count - 1; t >= 0; t--)
            {
                if (pl.Experience[t] == true)
                {
                    if (CheckSnakesOrLadders(pl.CurrentPosition + t + 1) >= newPos)
                    {
                        return t;
                    }
                }
            }

            return -1;
        }//end CheckExperience

        public void SetBlackBoxVisibilityForIdx(int aCurIdx)
        {
            SetBlackBoxVisibility(mPlayers[aCurIdx].CurrentPosition);
        }

        /// <summary>
        /// aCurPos is either a BlackBoxVisibilyCode value or a tile index; the codes are tested
        /// before the position window, and every Rectangle on the canvas is touched, player pieces
        /// included.
        /// </summary>
        public void SetBlackBoxVisibility(int aCurPos)
        {
            // Overlay names for the current tile and the next six; with aCurPos 10 these are
            // black10 to black16.
            List<string> boxes = new List<string> {
                "black"+aCurPos.ToString(),
                "black" + (aCurPos+1).ToString(),
                "black" + (aCurPos+2).ToString(),
                "black" + (aCurPos+3).ToString(),
                "black" + (aCurPos+4).ToString(),
                "black" + (aCurPos+5).ToString(),
                "black" + (aCurPos+6).ToString(),
            };

            foreach (var item in this.MyCanvas.Children)
            {
                Rectangle itemRect = item as Rectangle;
                if (itemRect != null)
                {
                    if (aCurPos == Constants.BlackBoxVisibilyCode.ALL_HIDDEN)
                    {
                        itemRect.Visibility = Visibility.Hidden;
                    }
                    else if (aCurPos == Constants.BlackBoxVisibilyCode.SHOW_THE_BOXES)
                    {
                        // Only the overlays are hidden, while tiles and pieces show.
                        if (itemRect.Name.StartsWith("black"))
                        {
                            itemRect.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            itemRect.Visibility = Visibility.Visible;
                        }
                    }
                    else if (aCurPos == Constants.BlackBoxVisibilyCode.ALL_VISIBLE)
                    {
                        itemRect.Visibility = Visibility.Visible;
                    }
                    else if (boxes.Contains(itemRect.Name))
                    {
                        // These seven overlays are hidden and every other rectangle is shown, the
                        // remaining overlays included, so only the reachable stretch stays
                        // undimmed.
                        itemRect.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        itemRect.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Resets a slot for a new game: clears every Experience flag, sets its type, puts it on
        /// tile 0 when seated or at -1 when not, and shows or hides its markers to match.
        /// </summary>
        internal void StartPlayer(int aPlayerIdx, Player pl, Player.PType aPType, bool aIsVisible)
        {
            for (int i = 0; i < pl.Experience.Count; i++)
            {
                pl.Experience[i] = false;
            }
            pl.PlayerType = aPType;
            if (aIsVisible)
            {
                //both are equal when i initialize state in game
                pl.CurrentPosition = 0;
                pl.NewPosition = 0;
            }
            else
            {
                //player not in game gets -1 for both
                pl.CurrentPosition = -1;
                pl.NewPosition = -1;
            }

            SetBottomVisibility(aIsVisible, pl.Piece, pl.RollLbl, pl.PositionLbl);
            SetStartOfTurnLabels(aPlayerIdx, "--");
            // For a slot at -1 the name box-1 matches no tile, so MovePiece parks the piece off
            // the board.
            MovePiece(pl.PlayerRect, "box" + pl.CurrentPosition);
        }

        internal void SetPlayerLabel(int aIdx)
        {
            // The host label callback gets the slot's side and the brush GetSideBrush picks for
            // it.
            var sideBrush = GetSideBrush(mPlayers[aIdx].Owner);
            mSetPlayerLbl(mPlayers[aIdx].Owner, sideBrush);
        }

        private void SetLowerMarkersInvisible()
        {
            for (int aIdx = 0; aIdx < Constants.MAX_NUMBER_OF_PLAYERS_PER_GAME; aIdx++)
            {
                Label locRL, locPosL;
                Image locPiece;
                SetLabelsFromIndex(aIdx, out locPiece, out locRL, out locPosL);

                //initialize them to be invisible
                SetBottomVisibility(false, locPiece, locRL, locPosL);
            }
        }

        /// <summary>
        /// The slot index picks the red, white or blue controls, and the new Player is appended, so
        /// slots must be added in index order to line up with mPlayers.
        /// </summary>
        private void AddPlayer(Tuple<Player.Side, string> aSide, int curIdx, Player.PType aPType, bool aIsVisible)
        {
            Label locRL, locPosL;
            Image locPiece;
            SetLabelsFromIndex(curIdx, out locPiece, out locRL, out locPosL);  //get labels by their index

            SetBottomVisibility(aIsVisible, locPiece, locRL, locPosL);

            mPlayers.Add(new Player(aSide.Item1,
                aPType,
                aSide.Item2,
                locPiece,
                locPosL,
                locRL
                ));
        }

        private void SetBottomVisibility(bool aIsVisible, Image piece, Label rollLbl, Label positionLbl)
        {
            piece.Visibility = aIsVisible ? Visibility.Visible : Visibility.Hidden;
            rollLbl.Visibility = aIsVisible ? Visibility.Visible : Visibility.Hidden;
            positionLbl.Visibility = aIsVisible ? Visibility.Visible : Visibility.Hidden;
        }

        private void SetLabelsFromIndex(int aCurIdx, out Image aPieceImage, out Label aRollLbl, out Label aPositionLbl)
        {
            // Index 0 is red, 1 white and 2 blue; any other index gives nulls and an error log.
            switch (aCurIdx)
            {
                case 0: aPieceImage = this.redPiece; aRollLbl = this.redPlayerRoll; aPositionLbl = this.redPlayerPosition; break;
                case 1: aPieceImage = this.whitePiece; aRollLbl = this.whitePlayerRoll; aPositionLbl = this.whitePlayerPosition; break;
                case 2: aPieceImage = this.bluePiece; aRollLbl = this.bluePlayerRoll; aPositionLbl = this.bluePlayerPosition; break;
                default:
                    aPieceImage = null;
                    aRollLbl = null;
                    aPositionLbl = null;
                    logger.Error("SetLabelsFromIndex: unrecognized index=" + aCurIdx);
                    break;
            }
        }
        #endregion initialization methods

        private void OnClickEvent(object sender, MouseButtonEventArgs e)
        {
            // -99 asks for a random roll, and an exception is logged and shown instead of leaving
            // the handler.
            WinCommon.ButtonActionExceptionLogging(() => HumanRoll(-99), "BoardUc.OnClickEvent", "Roll");
        }

        #region turn

        /// <summary>
        /// True while a human is on turn and hasn't rolled yet; false in the pregame.
        /// </summary>
        internal bool IsHumanTurn()
        {
            Player pl = mPlayers[mCurPlayerIdx];
            // RollClick sets MyRound and StartTurn clears it, while SetToPregame puts positions at
            // -1; together these give the rule in the summary above.
            return pl.PlayerType == Player.PType.HUMAN && pl.CurrentPosition >= 0 && !pl.MyRound;
        }

        /// <summary>
        /// Rolls for the human on turn: -99 at random, -k with Experience side k. Does nothing
        /// otherwise.
        /// </summary>
        public void HumanRoll(int aRoll)
        {
            if (IsHumanTurn())
            {
                PlayTurn(aRoll);
            }
        }

        /// <summary>
        /// Rolls, moves the piece through snakes and ladders and hands the roll to the die.
        /// EndTurn follows once the die stops blinking.
        /// </summary>
        private void PlayTurn(int aRoll)
        {
            // RollClick must run first: it stores aRoll on the player on turn and sets its
            // MyRound, which GetActivePlayer then looks for.
            RollClick(aRoll);
            Player pl = GetActivePlayer();
            // SetRoll turns the request into a positive roll, drawing at random for -99 or using
            // up the Experience flag for -k.
            pl.SetRoll(rand);

            // A roll past the end stops on the last tile; otherwise, from tile 22 a 5 lands on 27
            // and the table lifts it to 83, while from 44 a 4 lands on 48 and drops to 10.
            int landed = Math.Min(pl.CurrentPosition + pl.Roll, Constants.LEN_OF_LIST - 1);
            pl.NewPosition = CheckSnakesOrLadders(landed);
            // CurrentPosition follows at once, so the labels and CheckExperience see the move.
            pl.CurrentPosition = pl.NewPosition;
            MovePiece(pl.PlayerRect, "box" + pl.NewPosition);
            SetStartOfTurnLabels(mCurPlayerIdx, "");
            pl.SetRollLblContent();
            // Ending lower than the tile reached means a snake was taken.
            if (pl.NewPosition < landed)
            {
                // A snake gives a random Experience side.
                mAddRandomExperience(pl);
            }
            // The die callback gets the final roll and whether it was rolled or experienced.
            mSetDieRolling(pl.Roll, pl.RollType);
        }

        /// <summary>
        /// The player on the last tile wins and the game goes back to the pregame; else the next
        /// player in this game is on turn.
        /// </summary>
        public void EndTurn()
        {
            Player pl = mPlayers[mCurPlayerIdx];
            // The clamp in PlayTurn lets any roll long enough reach this last index.
            if (pl.CurrentPosition == Constants.LEN_OF_LIST - 1)
            {
                Utility.SoundManager.Play(Utility.SOUND_APPLAUSE);
                MessageBox.Show(pl.Owner + " wins!", "Game Over");
                mReturnToPreGame();
                return;
            }
            // Slots outside this game are at -1, also those left from an earlier, bigger game.
            do
            {
                // The loop always ends, because the player who just moved has a non-negative
                // position; with slots 0 and 1 seated and 2 at -1, index 1 moves on to 0.
                mCurPlayerIdx = (mCurPlayerIdx + 1) % mPlayers.Count;
            } while (mPlayers[mCurPlayerIdx].CurrentPosition < 0);
            StartTurn();
        }

        /// <summary>
        /// Shows the turn of the player at mCurPlayerIdx. A computer rolls by itself after a short
        /// delay, and no Experience button is usable on its turn.
        /// </summary>
        public void StartTurn()
        {
            Player pl = mPlayers[mCurPlayerIdx];
            // Clearing MyRound opens the roll for this player, and the overlays then leave only
            // the current tile and the next six undimmed.
            pl.MyRound = false;
            SetStartOfTurnLabels(mCurPlayerIdx, "Click to Roll");
            SetPlayerLabel(mCurPlayerIdx);
            SetBlackBoxVisibilityForIdx(mCurPlayerIdx);
            if (pl.PlayerType == Player.PType.COMPUTER)
            {
                // A fresh all-false list, one flag per side, disables every Experience button
                // during a computer turn.
                SetExperienceDice(new List<bool>(new bool[Constants.MAX_TILE_TYPE_NUMBER]));
                // ComputerTurn runs later with this player as argument, 1000 being the delay
                // handed to DelayedAction.
                DelayedAction.DelayedCall(ComputerTurn, pl, 1000);
            }
            else
            {
                SetExperienceDice(mCurPlayerIdx);
            }
        }

        private void ComputerTurn(object aPlayer)
        {
            // pl != aPlayer catches a turn that has moved on, a negative position catches
            // SetToPregame, and MyRound catches a roll already made.
            Player pl = mPlayers[mCurPlayerIdx];
            // After a stop, or once this turn is played, the call does nothing.
            if (pl != aPlayer || pl.CurrentPosition < 0 || pl.MyRound)
            {
                return;
            }
            int t = CheckExperience(pl);
            // Index t becomes the request -(t+1), which SetRoll reads back as roll t+1 while
            // clearing flag t; with no choice, -99 rolls at random.
            PlayTurn(t >= 0 ? -(t + 1) : -99);
        }

        #endregion turn

        /// <summary>
        /// returns roll of the current player
        /// </summary>
        /// <returns></returns>
        public int GetCurrentRoll()
        {
            // The null check covers an empty entry in mPlayers and gives -1.
            return mPlayers[this.mCurPlayerIdx]?.Roll ?? -1;
        }

        /// <summary>
        /// Sets the roll for the current player and marks the others as not on turn.
        /// </summary>
        public void RollClick(int aRoll)
        {
            // Every slot's CurrentPosition catches up with NewPosition here; only the player on
            // turn keeps aRoll and MyRound, the others get -99 and false, so GetActivePlayer finds
            // exactly one.
            for (int i = 0; i < mPlayers.Count; i++)
            {
                Player p = mPlayers[i];

                p.CurrentPosition = p.NewPosition;

                p.Roll = aRoll;

                if (i == mCurPlayerIdx)
                {
                    //actions for ME
                    p.MyRound = true;
                }
                else
                {
                    p.Roll = -99;

                    //affirm for sure it is not his RoundTime
                    p.MyRound = false;
                }
            }
        }

        #region methods setting the pregame labels, back btn, auto mode

        // Simple Get Helpers to move some code from MainWindow
        public Brush GetSideBrush(Player.Side owner)
        {
            // Any other side, NONE included, gives black.
            switch (owner)
            {
                case Player.Side.RED: return Brushes.DarkRed;
                case Player.Side.WHITE: return Brushes.White;
                case Player.Side.BLUE: return Brushes.Blue;
                default: return Brushes.Black;
            }
        }

        public void SetExperienceDice(int aPlayerIdx)
        {
            SetExperienceDice(mPlayers[aPlayerIdx].Experience);
        }

        public void SetExperienceDice(List<bool> aExperience)
        {
            // Button i is enabled exactly when flag i is set, and only as many buttons as the list
            // has entries are touched.
            for (int aIdx = 0; aIdx < aExperience.Count; aIdx++)
            {
                mGetExperienceButton(aIdx).IsEnabled = aExperience[aIdx];
            }
        }

        public void SetToPregame()
        {
            // Every slot returns to the out-of-game state: markers hidden, start text shown,
            // positions -1, MyRound cleared and the piece parked off the board, because box-1
            // matches no tile.
            SetLowerMarkersInvisible();
            StartInstruc.Visibility = Visibility.Visible;

            // Set All players to initial values
            for (int aIdx = 0; aIdx < mPlayers.Count; aIdx++)
            {
                Player pl = mPlayers[aIdx];
                pl.MyRound = false;
                pl.CurrentPosition = -1;
                pl.NewPosition = -1;
                this.MovePiece(pl.PlayerRect, "box" + (-1));
            }
        }
        #endregion
        #region  ladders going up and snakes getting down

        /// <summary>
        /// returns target position of a snake or ladder starting at num
        /// </summary>
        /// <param name="num"></param>
        /// <returns>num==1|doResult=37|.|.|.|num==98|doResult=79 else num</returns>
        /// 
        public int CheckSnakesOrLadders(int num)
        {
        // A target above num is a ladder and one below is a snake, e.g. 15 drops to 5 and 70
        // climbs to 90; any other number, including -1, comes back unchanged.
        int doResult = num;
            if (num == 1)
            {
                doResult = 37;
            }
            if (num == 6)
            {
                doResult = 13;
                
            }
            if (num == 7)
            {
                doResult = 30;
            }
            if (num == 14)
            {
                doResult = 25;
            }
            if (num == 15)
            {
                doResult = 5;
            }
            if (num == 20)
            {
                doResult = 41;
            }
            if (num == 27)
            {
                doResult = 83;
            }
            if (num == 35)
            {
                doResult = 43;
            }
            if (num == 45)
            {
                doResult = 24;
            }
            if (num == 48)
            {
                doResult = 10;
            }
            if (num == 50)
            {
                doResult = 66;
            }
            if (num == 61)
            {
                doResult = 18;
            }
            if (num == 63)
            {
                doResult = 59;
            }
            if (num == 70)
            {
                doResult = 90;
            }
            if (num == 73)
            {
                doResult = 52;
            }
            if (num == 77)
            {
                doResult = 82;
            }
            if (num == 86)
            {
                doResult = 93;
            }
            if (num == 88)
            {
                doResult = 67;
            }
            if (num == 91)
            {
                doResult = 87;
            }
            if (num == 94)
            {
                doResult = 74;
            }
            if (num == 95)
            {
                doResult = 83;
            }
            if (num == 98)
            {
                doResult = 79;
            }

            return doResult;
        }
        #endregion
        #region  Simple move to box
        /// <summary>
        /// Moves the player piece onto the named tile, or outside the board if not found
        /// </summary>
        /// <param name="player">player piece</param>
        /// <param name="posName"> name of target move or tile like box 0</param>
        public void MovePiece(Rectangle player, string posName)
        {
            // Tiles and overlays are both searched; names are registered once each, so at most one
            // rectangle matches.
            Rectangle target = null;
            foreach (Rectangle rect in Moves)
            {
                if (rect.Name == posName)
                {
                    target = rect;
                }
            }

            // With no tile of that name, as with box-1 for a slot out of the game, the piece goes
            // to (-500,-500), off the visible board.
            if (target == null)
            {
                Canvas.SetLeft(player, -500);
                Canvas.SetTop(player, -500);
                return;
            }
            // The piece moves in by half its size and is spread sideways by side name: with a tile
            // at left 100 and a 30-wide piece, red sits at 107, white at 115 and blue at 123.
            double line = Canvas.GetLeft(target) + (player.Width / 2);
            if (player.Name == Player.Side.RED.ToString())
            {
                line = line - 8; //for Player.Side.RED  
            }
            else if (player.Name == Player.Side.BLUE.ToString())
            {
                line = line + 8; //for Player.Side.BLUE
            }
            Canvas.SetLeft(player, line);
            Canvas.SetTop(player, Canvas.GetTop(target) + (player.Height / 2));
        }
        #endregion

        /// <summary>
        /// Set label to players roll and his position
        /// </summary>
        /// <param name="aPlayerIdx"></param>
        /// <param name="aRollLbl"></param>
        public void SetStartOfTurnLabels(int aPlayerIdx, string aRollLbl)
        {
            Label locRL, locPosL;
            Image locPiece;
            SetLabelsFromIndex(aPlayerIdx, out locPiece, out locRL, out locPosL);  //get labels by their index

            locRL.Content = aRollLbl;
            // Positions are shown 1-based, so tile 0 reads At position 1 and a slot at -1 reads At
            // position 0.
            locPosL.Content = "At position " + (mPlayers[aPlayerIdx].CurrentPosition + 1);
        }

    }
}
