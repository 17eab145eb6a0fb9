/*
 * Tests that drive ResultBox only through its public Show, ShowWarning, ShowError and
 * ShowFormatted methods, and check sizes, layout, button texts and results, drawn pixel colours,
 * scroll bars and clipboard text. ShowAndPress starts a WinForms timer before the modal box opens.
 * The timer's ticks run inside ShowDialog's message loop, find the visible box, hand it to a read
 * callback and then click a named button, which returns the DialogResult. Expected sizes come from
 * measuring the same lines with ResultBox.LineDimension and BoxFont. Parallel runs are off because
 * the timer takes the first visible ResultBox in Application.OpenForms, and two boxes open at once
 * would mix up.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommonLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CommonLib.Tests
{
  /// <summary>
  /// Each test opens a box through ResultBox's own Show methods; a timer reads the open box and
  /// presses one of its buttons, which ends ShowDialog.
  /// </summary>
  public class ResultBoxTests
  {
    /// <summary>
    /// Bold 12 pt font used to measure lines and passed to the sized overloads; the first test's
    /// size checks hold only if the box measures its lines with an equal font.
    /// </summary>
    private static readonly Font BoxFont = new Font(@"Microsoft Sans Serif", 12.0f, FontStyle.Bold);

    /// <summary>
    /// The timer is created and started before aShow, because ShowDialog blocks this thread until a
    /// button closes the box; only ticks raised through the dialog's own message loop can reach the
    /// box.
    /// </summary>
    private static DialogResult ShowAndPress(Func<DialogResult> aShow, string aButton, Action<ResultBox> aRead)
    {
      Exception error = null;
      Timer timer = new Timer { Interval = 50 };
      timer.Tick += (s, e) =>
      {
        // Only a visible box counts, so a tick that comes before the box is shown just waits for
        // the next tick.
        ResultBox box = Application.OpenForms.OfType<ResultBox>().FirstOrDefault(f => f.Visible);
        if (box == null)
          return;
        // Stopped before reading so a slow read or the click can't let a later tick act on the
        // same box again.
        timer.Stop();
        try
        {
          aRead(box);
          Get<Button>(box, aButton).PerformClick();
        }
        catch (Exception ex)
        {
          error = ex;
          // Closing ends ShowDialog even though no button was pressed; the error is then rethrown
          // on this thread after aShow returns, so a failed read fails the test instead of leaving
          // it hanging.
          box.Close();
        }
      };
      timer.Start();
      DialogResult result = aShow();
      timer.Dispose();
      if (error != null)
        throw new Exception("Reading the box failed", error);
      return result;
    }

    /// <summary>
    /// Find with true also searches nested containers, and Single throws on zero or several
    /// matches, so a missing or renamed control fails the test instead of matching the wrong one.
    /// </summary>
    private static T Get<T>(ResultBox aBox, string aName) where T : Control
    {
      return (T)aBox.Controls.Find(aName, true).Single();
    }

    /// <summary>
    /// Renders the picture box as it currently looks into a bitmap of its own size, so the tests
    /// can read the pixels of what the box drew.
    /// </summary>
    private static Bitmap DrawPicture(ResultBox aBox)
    {
      PictureBox picture = Get<PictureBox>(aBox, "pictureBox1");
      Bitmap bmp = new Bitmap(picture.Width, picture.Height);
      picture.DrawToBitmap(bmp, new Rectangle(0, 0, picture.Width, picture.Height));
      return bmp;
    }

    /// <summary>
    /// The x of every pixel in the top aRows rows that passes aTest, left to right.
    /// </summary>
    private static List<int> Columns(Bitmap aBmp, Func<Color, bool> aTest, int aRows)
    {
      List<int> xs = new List<int>();
      // The break adds each x at most once, so the list is ascending with no repeats and Min and
      // Max give a line's left and right edges; Math.Min keeps a large aRows inside the bitmap.
      for (int x = 0; x < aBmp.Width; x++)
        for (int y = 0; y < Math.Min(aRows, aBmp.Height); y++)
          if (aTest(aBmp.GetPixel(x, y)))
          {
            xs.Add(x);
            break;
          }
      return xs;
    }

    /// <summary>
    /// Loose thresholds that also catch the anti-aliased edge pixels of coloured text while
    /// rejecting black, grey and white. Green uses G &gt; 90 because Brushes.Green is (0, 128, 0),
    /// not full green.
    /// </summary>
    private static bool IsRed(Color c) { return c.R > 150 && c.G < 90 && c.B < 90; }
    private static bool IsGreen(Color c) { return c.G > 90 && c.R < 60 && c.B < 60; }
    private static bool IsBlue(Color c) { return c.B > 150 && c.R < 90 && c.G < 90; }

    /// <summary>
    /// Calls the protected OnScroll through reflection to raise the bar's Scroll event with
    /// aNewValue, the way dragging the thumb there would.
    /// </summary>
    private static void Scroll(ScrollBar aBar, int aNewValue)
    {
      MethodInfo onScroll = typeof(ScrollBar).GetMethod("OnScroll", BindingFlags.NonPublic | BindingFlags.Instance);
      onScroll.Invoke(aBar, new object[] { new ScrollEventArgs(ScrollEventType.ThumbPosition, aNewValue) });
    }

    [Fact]
    public void Show_SizesTheBoxFromItsLines_AndReturnsThePressedButton()
    {
      List<string> lines = new List<string> { "First line", "", "A somewhat longer third line" };
      string caption = null;
      Size form = Size.Empty, picture = Size.Empty;
      Rectangle yes = Rectangle.Empty, no = Rectangle.Empty;
      string yesText = null, noText = null;
      int widest = 0, rowHeights = 0;

      // With YesNo the right button is No, which the first assertion expects back.
      DialogResult result = ShowAndPress(
        () => ResultBox.Show("Sized", lines, null, false, ResultBox.CenterState.CENTER, MessageBoxButtons.YesNo),
        "rightBtn",
        box =>
        {
          caption = box.Text;
          form = box.Size;
          picture = Get<PictureBox>(box, "pictureBox1").Size;
          Button left = Get<Button>(box, "leftBtn"), right = Get<Button>(box, "rightBtn");
          yes = left.Bounds; yesText = left.Text;
          // A hidden right button keeps its bounds, so they are only taken when it shows.
          no = right.Visible ? right.Bounds : Rectangle.Empty; noText = right.Text;
          using (Graphics g = box.CreateGraphics())
          {
            // A blank line is measured as a space, so it keeps a row of its own.
            List<SizeF> sizes = lines.Select(l => ResultBox.LineDimension(g, BoxFont, l)).ToList();
            widest = sizes.Max(s => (int)s.Width);
            // Integer division rounds the total down to a whole multiple of the line count. For
            // heights 18, 18 and 19 the sum is 55, 55 / 3 is 18, and the result is 54.
            rowHeights = sizes.Sum(s => (int)s.Height) / lines.Count * lines.Count;
          }
        });

      Assert.Equal(DialogResult.No, result);
      Assert.Equal("Sized", caption);
      // The picture is the widest line by the rows' height, each plus a 10 px margin, and the form
      // adds 60 px across and 130 px down around it.
      Assert.Equal(new Size(widest + 10, rowHeights + 10), picture);
      Assert.Equal(new Size(picture.Width + 60, picture.Height + 130), form);
      Assert.Equal("YES", yesText);
      Assert.Equal("NO", noText);
      // One row 45 px above the bottom edge, the two buttons 20 px apart about the middle.
      Assert.Equal(form.Height - yes.Height - 45, yes.Y);
      Assert.Equal(yes.Y, no.Y);
      Assert.Equal(20, no.Left - yes.Right);
      // The right button starts 10 px right of the form's middle less 8 px, the same 8 px offset
      // the single OK in the next test has; with the 20 px gap the two buttons straddle the
      // middle.
      Assert.Equal(form.Width / 2 + 10 - 8, no.Left);
    }

    [Fact]
    public void WarningAndError_TakeTheirCaptionsAndTheButtonRowFromMessageBoxButtons()
    {
      string caption = null;
      bool rightShown = true;
      Color back = Color.Empty;
      Rectangle ok = Rectangle.Empty;
      int formWidth = 0;
      DialogResult result = ShowAndPress(() => ResultBox.ShowWarning("Careful"), "leftBtn", box =>
      {
        caption = box.Text;
        back = box.BackColor;
        rightShown = Get<Button>(box, "rightBtn").Visible;
        ok = Get<Button>(box, "leftBtn").Bounds;
        formWidth = box.Width;
      });
      Assert.Equal(DialogResult.OK, result);
      Assert.Equal("Warning", caption);
      Assert.Equal(Color.LightGray, back);
      Assert.False(rightShown);
      // A single OK is centred on the form, less the same 8 px offset.
      Assert.Equal(formWidth / 2 - ok.Width / 2 - 8, ok.X);

      string rightText = null;
      result = ShowAndPress(
        () => ResultBox.ShowError(new List<string> { "It broke", "twice" }, null, ResultBox.CenterState.CENTER, MessageBoxButtons.OKCancel),
        "rightBtn", box => { caption = box.Text; rightText = box.Controls.Find("rightBtn", true)[0].Text; });
      Assert.Equal(DialogResult.Cancel, result);
      Assert.Equal("Error", caption);
      Assert.Equal("CANCEL", rightText);

      // Any other set of buttons falls back to a single OK.
      result = ShowAndPress(
        () => ResultBox.Show("Other", "Retry?", null, false, ResultBox.CenterState.LEFT, MessageBoxButtons.RetryCancel),
        "leftBtn", box => { rightShown = Get<Button>(box, "rightBtn").Visible; rightText = Get<Button>(box, "leftBtn").Text; });
      Assert.Equal(DialogResult.OK, result);
      Assert.False(rightShown);
      Assert.Equal("OK", rightText);
    }

    [Fact]
    public void SizingFromText_ClampsRowsAndWidth_AndMakesRoomForTwoButtons()
    {
      // Opens a box of the given lines, presses the left button, and returns the form size, the
      // picture size and the height of one row measured with BoxFont.
      Func<List<string>, MessageBoxButtons, Tuple<Size, Size, int>> measure = (lines, buttons) =>
      {
        Tuple<Size, Size, int> seen = null;
        ShowAndPress(() => ResultBox.Show("Clamp", lines, null, false, ResultBox.CenterState.LEFT, buttons), "leftBtn",
          box =>
          {
            int rowHeight;
            using (Graphics g = box.CreateGraphics())
              rowHeight = (int)ResultBox.LineDimension(g, BoxFont, "row").Height;
            seen = Tuple.Create(box.Size, Get<PictureBox>(box, "pictureBox1").Size, rowHeight);
          });
        return seen;
      };

      List<string> many = Enumerable.Range(1, 30).Select(i => "row " + i).ToList();
      Tuple<Size, Size, int> tall = measure(many, MessageBoxButtons.OK);
      // Thirty lines are cut to LINES_IN_BOX rows plus the 10 px margin; the rest are left to
      // scrolling.
      Assert.Equal(ResultBox.LINES_IN_BOX * tall.Item3 + 10, tall.Item2.Height);

      Tuple<Size, Size, int> wide = measure(new List<string> { new string('W', 300) }, MessageBoxButtons.OK);
      // Three hundred W's are far wider than 1200 px, so the picture is held at 1200 and the form
      // at 1260, the same 60 px margin as before.
      Assert.Equal(1200, wide.Item2.Width);
      Assert.Equal(1260, wide.Item1.Width);

      Tuple<Size, Size, int> small = measure(new List<string> { "Hi" }, MessageBoxButtons.YesNo);
      // A short line with two buttons gives a form of 300 and a picture of 270, so the 60 px
      // margin of the first test doesn't hold here.
      Assert.Equal(300, small.Item1.Width);
      Assert.Equal(270, small.Item2.Width);
    }

    [Fact]
    public void SizedShow_TakesTheGivenSize()
    {
      Size form = Size.Empty, picture = Size.Empty;
      Point vBar = Point.Empty;
      int buttonHeight = 0;
      DialogResult result = ShowAndPress(
        () => ResultBox.Show("Given", false, ResultBox.CenterState.LEFT, 800, 500, BoxFont, null,
                             new List<string> { "one", "two" }, MessageBoxButtons.OKCancel),
        "leftBtn",
        box =>
        {
          form = box.Size;
          picture = Get<PictureBox>(box, "pictureBox1").Size;
          vBar = Get<VScrollBar>(box, "vScrollBar1").Location;
          buttonHeight = Get<Button>(box, "leftBtn").Height;
        });
      Assert.Equal(DialogResult.OK, result);
      // Given sizes are taken exactly: a picture 60 px narrower than the form and the button
      // height plus 80 px shorter, with the vertical bar at (755, 10).
      Assert.Equal(new Size(800, 500), form);
      Assert.Equal(new Size(740, 500 - buttonHeight - 80), picture);
      Assert.Equal(new Point(755, 10), vBar);
    }

    [Fact]
    public void ShowFormatted_DrawsEachLineInItsColourAndAlignment_UnderOkCancelLabels()
    {
      List<ResultLine> lines = new List<ResultLine>
      {
        new ResultLine("RRRRRR", Brushes.Red, ResultBox.CenterState.LEFT),
        new ResultLine("GGGGGG", Brushes.Green, ResultBox.CenterState.CENTER),
        new ResultLine("BBBBBB", Brushes.Blue, ResultBox.CenterState.RIGHT),
      };
      Bitmap drawn = null;
      string leftText = null, rightText = null;
      DialogResult result = ShowAndPress(
        () => ResultBox.ShowFormatted("Colours", false, 600, 300, BoxFont, null, lines, MessageBoxButtons.YesNo),
        "leftBtn",
        box =>
        {
          drawn = DrawPicture(box);
          leftText = Get<Button>(box, "leftBtn").Text;
          rightText = Get<Button>(box, "rightBtn").Text;
        });

      // The labels read OK and Cancel, but the buttons keep the Yes and No results.
      Assert.Equal(DialogResult.Yes, result);
      // ShowFormatted labels its buttons OK and Cancel even when YesNo is asked for.
      Assert.Equal("OK", leftText);
      Assert.Equal("Cancel", rightText);

      int width = drawn.Width;
      List<int> red = Columns(drawn, IsRed, drawn.Height);
      List<int> green = Columns(drawn, IsGreen, drawn.Height);
      List<int> blue = Columns(drawn, IsBlue, drawn.Height);
      Assert.NotEmpty(red);
      Assert.NotEmpty(green);
      Assert.NotEmpty(blue);
      // Each colour's columns are checked against the picture width: red stays in the left third,
      // green's midpoint is within 10 px of the middle, and blue starts past two thirds and ends
      // within 15 px of the right edge.
      Assert.True(red.Max() < width / 3, "red line is left-aligned");
      Assert.InRange((green.Min() + green.Max()) / 2, width / 2 - 10, width / 2 + 10);
      Assert.True(blue.Min() > width * 2 / 3 && blue.Max() > width - 15, "blue line is right-aligned");
    }

    [Fact]
    public void VerticalBar_ShowsOnlyWhenLinesOutgrowThePicture_AndScrollsTheLines()
    {
      Func<int, List<ResultLine>> build = count => Enumerable.Range(0, count)
        .Select(i => new ResultLine("line " + i, i == 0 ? Brushes.Red : Brushes.Black)).ToList();

      bool shown = true, hShown = true;
      // Exactly LINES_IN_BOX lines fit, so no vertical bar shows.
      ShowAndPress(() => ResultBox.ShowFormatted("Fits", false, -1, -1, BoxFont, null, build(ResultBox.LINES_IN_BOX)),
        "leftBtn", box => shown = Get<VScrollBar>(box, "vScrollBar1").Visible);
      Assert.False(shown);

      bool redBefore = false, redAfter = true;
      int largeChange = 0;
      ShowAndPress(() => ResultBox.ShowFormatted("Outgrows", false, -1, -1, BoxFont, null, build(ResultBox.LINES_IN_BOX + 1)),
        "leftBtn",
        box =>
        {
          VScrollBar bar = Get<VScrollBar>(box, "vScrollBar1");
          shown = bar.Visible;
          hShown = Get<HScrollBar>(box, "hScrollBar1").Visible;
          largeChange = bar.LargeChange;
          // Only the top 30 rows are searched, where the first line is drawn; after scrolling by 1
          // no red is there, so one step of the bar moves the view by one whole line.
          redBefore = Columns(DrawPicture(box), IsRed, 30).Any();
          Scroll(bar, 1);
          redAfter = Columns(DrawPicture(box), IsRed, 30).Any();
        });
      Assert.True(shown);
      // The lines are short, so the horizontal bar stays hidden while the vertical one shows.
      Assert.False(hShown);
      // One page of the bar is one box of LINES_IN_BOX lines.
      Assert.Equal(ResultBox.LINES_IN_BOX, largeChange);
      Assert.True(redBefore);
      Assert.False(redAfter);
    }

    [Fact]
    public void HorizontalBar_ShowsOnlyForLinesWiderThanThePicture_AndShiftsTheLines()
    {
      // Eighty x's are wider than the 400 px box, which brings up the horizontal bar; the
      // right-aligned red line shows where the drawing is shifted.
      List<ResultLine> lines = new List<ResultLine>
      {
        new ResultLine(new string('x', 80), Brushes.Black),
        new ResultLine("RRRR", Brushes.Red, ResultBox.CenterState.RIGHT),
      };
      bool shown = false;
      int before = 0, after = 0, barBottom = 0, buttonTop = 0;
      ShowAndPress(() => ResultBox.ShowFormatted("Wide", false, 400, 300, BoxFont, null, lines), "leftBtn", box =>
      {
        HScrollBar bar = Get<HScrollBar>(box, "hScrollBar1");
        shown = bar.Visible;
        barBottom = bar.Bottom;
        buttonTop = Get<Button>(box, "leftBtn").Top;
        before = Columns(DrawPicture(box), IsRed, 80).Min();
        Scroll(bar, 20);
        after = Columns(DrawPicture(box), IsRed, 80).Min();
      });
      Assert.True(shown);
      // Scrolling to 20 moves the red text exactly 20 px left, so the bar's value counts pixels.
      Assert.Equal(before - 20, after);
      Assert.True(barBottom <= buttonTop, "the bar sits above the button row");

      // With only the short red line the bar stays hidden.
      ShowAndPress(() => ResultBox.ShowFormatted("Narrow", false, 400, 300, BoxFont, null, lines.Skip(1).ToList()), "leftBtn",
        box => shown = Get<HScrollBar>(box, "hScrollBar1").Visible);
      Assert.False(shown);
    }

    [Fact]
    public void Box_CopiesItsLinesToTheClipboard_AndSaysSoWhenWide()
    {
      List<string> lines = new List<string> { "alpha", "", "gamma" };
      bool said = true;
      string copied = null;
      ShowAndPress(() => ResultBox.Show("Copy", lines), "leftBtn", box =>
      {
        copied = Clipboard.GetText();
        said = Get<Label>(box, "copyLbl").Visible;
      });
      // The clipboard holds every line, blank ones included, each ending in a newline: for these
      // lines that is "alpha", "" and "gamma".
      Assert.Equal(string.Concat(lines.Select(l => l + Environment.NewLine)), copied);
      // The box sized from these short lines keeps the copy label hidden, while the 700 px box
      // below shows it.
      Assert.False(said);

      string text = null;
      ShowAndPress(() => ResultBox.Show("Copy", false, ResultBox.CenterState.LEFT, 700, 300, BoxFont, null, "wide"), "leftBtn",
        box => { said = Get<Label>(box, "copyLbl").Visible; text = Get<Label>(box, "copyLbl").Text; copied = Clipboard.GetText(); });
      Assert.True(said);
      Assert.Equal("Text copied to clipboard.", text);
      Assert.Equal("wide" + Environment.NewLine, copied);

      // A box of no lines still opens, and leaves no text on the clipboard.
      DialogResult result = ShowAndPress(() => ResultBox.Show("Copy", new List<string>()), "leftBtn", box => copied = Clipboard.GetText());
      Assert.Equal(DialogResult.OK, result);
      Assert.Equal("", copied);
    }
  }
}
