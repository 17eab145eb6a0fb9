/*
 * State of one board slot: its side, whether it is human, computer or unused, its piece and
 * labels, its tile index, its roll and its Experience flags. SetRoll turns a roll request into a
 * positive roll, at random or by using up one owned Experience side, and SetRollLblContent shows
 * the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace SnakeLadders
{
    //DO NOT CHANGE LABEL NAME
    //=> USED AS MOVEMENT CORE
    public class Player
        {
        public enum Side { RED, WHITE, BLUE, NONE };
        public enum PType { HUMAN, COMPUTER, NONE };
        /// <summary>
        /// Named after the side, which MovePiece reads to shift red and blue pieces sideways.
        /// </summary>
        public Rectangle PlayerRect;
        public Label PositionLbl, RollLbl;
        public Side Owner { get; set; }
        public PType PlayerType { get; set; }

        public Image Piece;
        /// <summary>
        /// Set while this player has rolled in the current turn.
        /// </summary>
        public bool MyRound;
        /// <summary>
        /// Positions are 0-based tile indexes and -1 means out of the game; Roll is -99 for a
        /// random request, -k for Experience side k, and positive once SetRoll has resolved it.
        /// </summary>
        public int NewPosition, CurrentPosition, Roll;
        /// <summary>
        /// One flag per roll value, index k-1 for roll k; a set flag means that side can be played
        /// once.
        /// </summary>
        public List<bool> Experience;
        public string RollType;


        /// <summary>
        /// one-size host for player creation
        /// </summary>
        public Player()
        {
            Owner = Side.NONE;
            PlayerType = PType.HUMAN;
            RollType = "";
            LoadExperience();
        }

        /// <summary>
        /// one-size host for player creation
        /// </summary>
        /// <param name="aPColor"></param>
        /// <param name="aPType"></param>
        /// <param name="aPackPath"></param>
        public Player(Side aPColor, PType aPType, string aPackPath ,Image aPiece, Label aPositionLbl, Label aRollLbl)
        {
            this.Owner = aPColor;
            this.PlayerType = aPType;
            this.Piece = aPiece;
            this.PositionLbl = aPositionLbl;
            this.RollLbl = aRollLbl;
            this.LoadExperience();
            this.RollType = "";

            ImageBrush ImPlayer = new ImageBrush();
            ImPlayer.ImageSource = new BitmapImage(new Uri(aPackPath));
            // The piece is a 30 by 30 rectangle filled with the side's image from the pack path.
            this.PlayerRect = new Rectangle 
            { 
                Name = aPColor.ToString(), 
                Height = 30, 
                Width = 30,
                Fill = ImPlayer,
                StrokeThickness = 2 
            };

        }

        private void LoadExperience()
        {
            if(Experience == null)
            { 
                // An existing list is reused so other holders of it see the reset; either way it
                // ends with MAX_TILE_TYPE_NUMBER false flags.
                Experience = new List<bool>();
            }
            else
            {
                Experience.Clear();
            }

            for (int x = 0; x < Constants.MAX_TILE_TYPE_NUMBER; x++)
            {
                Experience.Add(false);
            }
        }

        public static Brush GetSideColor(Side aOwner)
        {
            switch (aOwner)
            {
                case Player.Side.BLUE: return Brushes.Blue;
                case Player.Side.RED: return Brushes.Red;
                case Player.Side.WHITE: return Brushes.White;
                default: return Brushes.Gray;
            }
        }

        /// <summary>
        /// sets a random roll, or a roll taken from the chosen experience side
        /// </summary>
        public void SetRoll(Random rand)
        {
            // An already positive roll is kept as it is.
            if (this.Roll > 0)
            {
                return;
            }
            if (this.Roll == -99)
            {
                this.RollType = "Rolled";
                // Random.Next never returns its upper bound, hence the +1 so MAX_TILE_TYPE_NUMBER
                // itself can come up.
                this.Roll = rand.Next(Constants.MIN_TILE_TYPE_NUMBER, 
                    Constants.MAX_TILE_TYPE_NUMBER + 1); // New max is excluded from range
            }
            else
            {
                this.RollType = "Experienced";
                // A request -k becomes roll k and clears flag k-1, e.g. -3 gives a roll of 3 and
                // sets Experience[2] to false.
                this.Roll = -this.Roll;
                this.Experience[this.Roll - 1] = false;
            }
        }

        public void SetRollLblContent()
        {
            // Shows, for example, Rolled a 4 or Experienced a 3.
            this.RollLbl.Content = RollType + " a " + this.Roll;
        }

    }
}
