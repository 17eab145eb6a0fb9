/*
 * Static helpers that fade a WPF element's opacity from 0 to 1 and back a given number of times,
 * plus a helper that builds an Image showing a drawn ellipse. Each blink builds a DoubleAnimation
 * and wraps it with the target, a name and an optional end callback in a StoryBoardManagerItem,
 * then starts it at once. FillBehavior.Stop hands the opacity back to the element's own value when
 * the blinking ends.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace SnakeLadders
{
    public static class Animations
    {

        #region version i was using

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        #region first version
        /// <summary>
        /// blinks an ellipse using BlinkShape
        /// </summary>
        /// <param name="aWindow"></param>
        /// <param name="aEllipse"></param>
        /// <param name="aCount"></param>
        public static void BlinkTest(Window aWindow, Ellipse aEllipse, int aCount)
        {
            BlinkShape(aWindow, aEllipse, aCount);
        }

        /// <summary>
        /// blinks image
        /// </summary>
        /// <param name="aWindow">window</param>
        /// <param name="aShape">image</param>
        /// <param name="aCount">repeat count</param>
        public static void BlinkImage(Window aWindow, Image aShape, string aName, int aCount, Object aEndDieArg, Action<Object> aEndDie1)
        {
            // One blink is 0.2 s up plus 0.2 s back because of AutoReverse, so each count costs
            // 0.4 s and aCount 3 lasts 1.2 s.
            DoubleAnimation animOpacity = new DoubleAnimation { 
                From = 0.0f, 
                To = 1.0f, 
                Duration = new Duration( TimeSpan.FromSeconds(0.2)),
                AutoReverse = true, 
                RepeatBehavior = new RepeatBehavior(aCount),
                FillBehavior = FillBehavior.Stop 
            };
            PropertyPath path = new PropertyPath(Image.OpacityProperty);
            // aEndDieArg and aEndDie1 go to the item as its end argument and callback, and the
            // story is named by aName rather than by the image.
            StoryBoardManagerItem ani = new StoryBoardManagerItem(aWindow, aShape, animOpacity, aName, StoryBoardManagerItem.StoryType.PREDEFINED, 1, aEndDieArg, aEndDie1, path);
            ani.BeginStory(false);//samo spusti story nic viac nic menej
        }

        /// <summary>
        /// blinks shape
        /// </summary>
        /// <param name="aWindow"></param>
        /// <param name="aShape"></param>
        /// <param name="aCount"></param>
        public static void BlinkShape(Window aWindow, Shape aShape, int aCount)
        {
            // Each blink here is 0.5 s up and 0.5 s back, one second per count, and the item gets
            // no end callback.
            DoubleAnimation animOpacity = new DoubleAnimation
            {
                From = 0.0f,
                To = 1.0f,
                Duration = new Duration(TimeSpan.FromSeconds(0.5)),
                AutoReverse = true,
                RepeatBehavior = new RepeatBehavior(aCount),
                FillBehavior = FillBehavior.Stop
            };
            // Image.OpacityProperty is the static field inherited from UIElement, so the same path
            // works for a Shape.
            PropertyPath path = new PropertyPath(Image.OpacityProperty);
            // The story is named after the shape, so the shape needs a Name.
            StoryBoardManagerItem ani = new StoryBoardManagerItem(aWindow, aShape, animOpacity, aShape.Name, StoryBoardManagerItem.StoryType.PREDEFINED, 1, null, null, path);
            ani.BeginStory(false);//samo spusti story nic viac nic menej
        }

        /// <summary>
        /// Creates an image holding a drawn ellipse
        /// </summary>
        /// <returns></returns>
        public static Image CreateWpfImage()
        {
            Image wpfImg = new Image();

            // A circle of radius 50 centred at (50,50), spanning 0 to 100 on both axes, with a red
            // outline 10 wide and a blue fill.
            DrawingImage drawingImage = new DrawingImage(new GeometryDrawing
            {
                Geometry = new EllipseGeometry(new Point(50, 50), 50, 50),
                Pen = new Pen(Brushes.Red, 10),
                Brush = Brushes.Blue
            });
            wpfImg.Source = drawingImage;

            return wpfImg;
        }

        #endregion

        #endregion
    }
}
