/*
 * Holds the game-wide shared state: one Random, one MediaPlayer, the sound and storyboard
 * managers, the sound keys, column limits and messages. The static constructor runs once, before
 * first use of Utility. It creates both managers and registers six sound files under their key
 * constants. The static helpers roll a die, crop an image to a rectangle, look for an object among
 * a canvas's children, and format a rectangle's size.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SnakeLadders
{
    public static class Utility
    {
        public delegate void Arg1Action(object arg1);
        public delegate void Arg2Action(object arg1, object arg2);

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        // =============================== Globals ===============================
        public static MediaPlayer myPlayer = new MediaPlayer();
        /// <summary>
        /// One shared generator, so successive rolls come from one sequence rather than from
        /// separately seeded instances.
        /// </summary>
        public static Random rnd = new Random();

        public static SoundManagerList SoundManager;
        /// <summary>
        /// The single storyboard list for the program, created in the static constructor.
        /// </summary>
        public static StoryBoardManagerList StoryBoardManager;
        public const String SOUND_BZZT = "bzzt";
        public const int MAX_BORDER_SELECT = 3;
        public const int COLUMNS_TO_WIN = 3;
        public const int HIGHEST_COLUMN_NUMBER = 12;
        public const int SIDES_ON_DIE = 6;
        public const string SOUND_DICE = "dieroll1";
        public const string SOUND_REGISTER = "register";
        public const string SOUND_TEASPOON = "teaspoon";
        public const string SOUND_ATONE = "atone";
        public const string SOUND_APPLAUSE = "applause";
        public delegate void ButtonAction();
        public const String COL_FULL_MSG = "Column is full";
        public const string COL_ALLBORDERS_MSG = "All Borders are already selected";

        /// <summary>
        /// A failed sound registration shows a message box and registration moves on to the next
        /// sound. An exception skips all remaining registrations, but managers already assigned
        /// keep their values.
        /// </summary>
        static Utility()
        {
            try
            {
                StoryBoardManager = new StoryBoardManagerList();
                SoundManager = new SoundManagerList();
                String errMsg;
                if (!SoundManager.AddSoundPlayer(SOUND_BZZT, "Sounds/zzzt.wav", out errMsg))
                {
                    MessageBox.Show("Utility: Can't add Sounds/zzzt.wav, err: " + errMsg);
                }
                if (!SoundManager.AddSoundPlayer(SOUND_DICE, "Sounds/dieroll1.wav", out errMsg))
                {
                    MessageBox.Show("Utility: Can't add Sounds/dieroll1.wav, err: " + errMsg);
                }
                if (!SoundManager.AddSoundPlayer(SOUND_REGISTER, "Sounds/CashRegister.wav", out errMsg))
                {
                    MessageBox.Show("Utility: Can't add Sounds/CashRegister.wav, err: " + errMsg);
                }
                if (!SoundManager.AddSoundPlayer(SOUND_TEASPOON, "Sounds/Teaspoon.wav", out errMsg))
                {
                    MessageBox.Show("Utility: Can't add Sounds/Teaspoon.wav, err: " + errMsg);
                }
                if (!SoundManager.AddSoundPlayer(SOUND_ATONE, "Sounds/ATone.wav", out errMsg))
                {
                    MessageBox.Show("Utility: Can't add Sounds/ATone.wav, err: " + errMsg);
                }
                if (!SoundManager.AddSoundPlayer(SOUND_APPLAUSE, "Sounds/Applause.wav", out errMsg))
                {
                    MessageBox.Show("Utility: Can't add Sounds/Applause.wav, err: " + errMsg);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Utility: got ex: " + ex);
            }
        }

        public enum GameState { NOGAME, ROLL, SELECT, PLAYING};

        // ========================= general purpose methods =============
        public static int RollDie()
        {
            return rnd.Next(SIDES_ON_DIE) + 1;   // Returns a value in the range 1..SIDES_ON_DIE
        }

        /// <summary>
        /// Clip is in the image's own coordinates and moves with the render transform. For a
        /// rectangle at (40,20) sized 30 by 30, only that region shows, drawn at the image's
        /// origin.
        /// </summary>
        public static void ClipImage(Image image, Rect visibleRect)
        {
            image.RenderTransform = new TranslateTransform(-visibleRect.X, -visibleRect.Y);

            image.Clip = new RectangleGeometry()
            {
                Rect = new Rect(visibleRect.X , visibleRect.Y , visibleRect.Width , visibleRect.Height)
            };
        }

        /// <summary>
        /// Object equality here is by reference. The result is either the same object that was
        /// passed in or null, so it acts as a membership test.
        /// </summary>
        public static Object FindObject(Canvas aCanvas, Object aObject)
        {
            foreach (Object aItem in aCanvas.Children)
            {
                if (aItem == aObject)
                {
                    return aItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Width and Height are NaN when they were never set, and NaN then appears in the text.
        /// </summary>
        public static String WhRectToString(System.Windows.Shapes.Rectangle aLine)
        {
            if (aLine == null)
            {
                return "null";
            }
            return "[W=" + aLine.Width + ", H=" + aLine.Height + "]";
        }
    }
}
