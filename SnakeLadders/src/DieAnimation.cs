/*
 * Blinks a die image in three successive stages while swapping its picture between them. BlinkDie
 * queues three opacity animations in a StoryBoardManagerList, each slower than the one before,
 * with EndStage1 and EndStage2 as callbacks for the first two stages and the caller's final action
 * after the last. The callbacks change the image given to the four-argument constructor, so that
 * constructor must be used with the same Image that BlinkDie animates. The image then shows the
 * first die picture, then the second, then the picture it had when the constructor ran.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace SnakeLadders
{
    public class DieAnimation
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The image that the stage callbacks change.
        /// </summary>
        Image saveShape;
        ImageSource saveImg;
        ImageSource die1Source;
        ImageSource die2Source;
        /// <summary>
        /// Source of saveShape captured in the constructor; EndStage2 puts it back.
        /// </summary>
        ImageSource saveSource;

        /// <summary>
        /// use EMPTY ctor
        /// </summary>
        public DieAnimation()
        {
            this.saveShape = null;
            this.saveSource = null;
            saveImg = null;
            die1Source = null;
            die2Source = null;
        }

        /// <summary>
        /// use FIELD ctor
        /// </summary>
        /// <param name="aSaveShape"></param>
        /// <param name="aSaveImg"></param>
        /// <param name="aDie1Source"></param>
        /// <param name="aDie2Source"></param>
        public DieAnimation(Image aSaveShape, ImageSource aSaveImg, ImageSource aDie1Source, ImageSource aDie2Source)
        {
            this.saveShape = aSaveShape;
            // Taken here, so whatever the image shows at construction is what it returns to after
            // the second stage.
            this.saveSource = aSaveShape.Source;
            this.saveImg = aSaveImg;
            this.die1Source = aDie1Source;
            this.die2Source = aDie2Source;
        }

        /// <summary>
        /// Blinks the die image in three stages, changing its ImageSource between stages
        /// </summary>
        /// <param name="aWindow"></param>
        /// <param name="aShape"></param>
        /// <param name="aName"></param>
        /// <param name="aProperty"></param>
        /// <param name="aFinalArg"></param>
        /// <param name="aFinalAction"></param>
        public void BlinkDie(Window aWindow, Image aShape, string aName, PropertyPath aProperty, Object aFinalArg, Action<Object> aFinalAction)
        {
            logger.Info("Animations.BlinkDie: start for Name '" + aName + "'");

            StoryBoardManagerList listManager = new StoryBoardManagerList();
            // Each stage lasts twice its duration times two repeats, 0.4 s, 0.8 s and 1.2 s, or
            // 2.4 s in all, and FillBehavior.Stop returns the opacity to its own value after each
            // stage.
            DoubleAnimation animOpacity1 = new DoubleAnimation
            {
                From = 0.0f,
                To = 1.0f,
                Duration = new Duration(TimeSpan.FromSeconds(0.1)),
                AutoReverse = true,
                RepeatBehavior = new RepeatBehavior(2),
                FillBehavior = FillBehavior.Stop
            };
            DoubleAnimation animOpacity2 = new DoubleAnimation
            {
                From = 0.0f,
                To = 1.0f,
                Duration = new Duration(TimeSpan.FromSeconds(0.2)),
                AutoReverse = true,
                RepeatBehavior = new RepeatBehavior(2),
                FillBehavior = FillBehavior.Stop
            };

            DoubleAnimation animOpacity3 = new DoubleAnimation
            {
                From = 0.0f,
                To = 1.0f,
                Duration = new Duration(TimeSpan.FromSeconds(0.3)),
                AutoReverse = true,
                RepeatBehavior = new RepeatBehavior(2),
                FillBehavior = FillBehavior.Stop
            };

            //nastavenie obrazku kocky 1
            aShape.Source = die1Source;

            //-------------------< zapis sekvencie animacie >
            listManager.AddStoryboardSequence(aWindow, aShape, animOpacity1, "die1", null, this.EndStage1, aProperty);
            // The first two stages carry fixed names and the last one aName, and both stage
            // callbacks get a null argument.
            listManager.AddStoryboardSequence(aWindow, aShape, animOpacity2, "die2", null, this.EndStage2, aProperty);
            listManager.AddStoryboardSequence(aWindow, aShape, animOpacity3, aName, null, null, aProperty);
            // The caller's action and argument are registered after all three stages.
            listManager.AddFinalAction(aFinalArg, aFinalAction);
            listManager.BeginSequence();
        }

        /// <summary>
        /// end of first animation stage
        /// </summary>
        /// <param name="aArg"></param>
        private void EndStage1(Object aArg)
        {
            // Acts on saveShape from the constructor, not on the aShape passed to BlinkDie.
            this.saveShape.Source = die2Source;
        }

        /// <summary>
        /// end of second animation stage
        /// </summary>
        /// <param name="aArg"></param>
        private void EndStage2(Object aArg)
        {
            this.saveShape.Source = saveSource;
        }  

    }
}
