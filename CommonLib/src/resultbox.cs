/*
 * Shows text lines in a modal dialog that paints them onto a picture box, with scroll bars and one
 * or two buttons whose result comes back as a DialogResult. The content constructors create the
 * controls, map the MessageBoxButtons value to button types, then run ConstructionDetails, which
 * sets colors, copies the text to the clipboard, measures the lines, lays out the form by a given
 * or a measured size, sets the scroll ranges and centres the form. The static Show helpers build a
 * font where needed, construct a box, show it modally and dispose it. While the box is shown, the
 * scroll handlers set a first-line index and a pixel offset that the paint handler reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace CommonLib
{
  /// <summary>
  /// Layout is absolute: when lines are passed to a constructor, the build methods place each
  /// control by pixel arithmetic from the form size and overwrite the designer positions.
  /// </summary>
  public class ResultBox : Form
  {
    /// <summary>
    /// Upper bound on the rows used when BuildInsideOut sizes the box from its content; longer
    /// lists keep this height and scroll.
    /// </summary>
    public const int LINES_IN_BOX = 22;

    private Font mTextFont;
    private bool mBoldBackground;
    private List<ResultLine> mLines;
    private Brush mForeColorBrush;
    /// <summary>
    /// Index in mLines of the first line painted; it is set from the vertical bar, whose Maximum is
    /// mLines.Count - 1.
    /// </summary>
    private int mCurIdx;
    /// <summary>
    /// Horizontal pixel offset into the painted bitmap; it is set from the horizontal bar.
    /// </summary>
    private int mCurXIdx;
    private MessageBoxButtons mMessageButtons;

    /// <summary>
    /// Each button type decides the result of its button on click; a right type of UNUSED also
    /// hides the right button during layout.
    /// </summary>
    private ButtonType mLeftBtnType;
    private ButtonType mRightBtnType;

    public enum CenterState { LEFT, CENTER, RIGHT };
    public enum ButtonType { OK, CANCEL, YES, NO, UNUSED };

    private PictureBox pictureBox1;
    private HScrollBar hScrollBar1;
    private VScrollBar vScrollBar1;
    private System.Windows.Forms.Button leftBtn;
    private System.Windows.Forms.Button rightBtn;
    private System.ComponentModel.IContainer components;
    private Label copyLbl;

    /// <summary>
    /// Keeps the designer size, one OK button and no lines; it skips ConstructionDetails, so
    /// nothing is copied to the clipboard.
    /// </summary>
    public ResultBox()
    {
      InitializeComponent();

      CenterToScreen();

      // Initial settings.
      mTextFont = new Font(@"Microsoft Sans Serif", 12.0f, FontStyle.Bold);
      mBoldBackground = false;
      // SetFormColors reads mBoldBackground, so the flag is set first.
      SetFormColors();

      SetButtonTypes(MessageBoxButtons.OK);

      // Blank box.
      mLines = new List<ResultLine>();

      SetScrollValues();
    }

    /// <summary>
    /// Single-string form of the next constructor; the string becomes one line with the given
    /// alignment.
    /// </summary>
    public ResultBox(string aCaption, bool aBoldBackground, CenterState aCs,
                     int aWidth, int aHeight, Font aFont, string aLine,
                     MessageBoxButtons aMbb = MessageBoxButtons.OK)
    {
      // SetButtonTypes writes the button texts, so it has to run after InitializeComponent creates
      // the buttons.
      InitializeComponent();

      // ButtonTypes.
      SetButtonTypes(aMbb);

      List<string> lines = new List<string> { aLine };
      List<ResultLine> resultLines = StringToResults(lines, aCs);
      ConstructionDetails(aCaption, aBoldBackground, aWidth, aHeight,
                          aFont, resultLines);
    }

    public ResultBox(string aCaption, bool aBoldBackground, CenterState aCs,
                     int aWidth, int aHeight, Font aFont, List<string> aLines,
                     MessageBoxButtons aMbb = MessageBoxButtons.OK)
    {
      InitializeComponent();

      // ButtonTypes.
      SetButtonTypes(aMbb);

      List<ResultLine> resultLines = StringToResults(aLines, aCs);
      ConstructionDetails(aCaption, aBoldBackground, aWidth, aHeight,
                          aFont, resultLines);
    }

    /// <summary>
    /// Takes prepared ResultLine objects, each with its own alignment and brush, so no CenterState
    /// is needed. A width above zero fixes the form size; zero or less sizes it from the lines.
    /// </summary>
    public ResultBox(string aCaption, bool aBoldBackground, int aWidth, int aHeight,
                     Font aFont, List<ResultLine> aLines, MessageBoxButtons aMbb = MessageBoxButtons.OK)
    {
      InitializeComponent();

      // ButtonTypes.
      SetButtonTypes(aMbb);

      ConstructionDetails(aCaption, aBoldBackground, aWidth, aHeight,
                          aFont, aLines);
    }

    /// <summary>
    /// Shared tail of the content constructors. The list is kept by reference, not copied, and the
    /// form is centred only after it has been sized.
    /// </summary>
    private void ConstructionDetails(string aCaption, bool aBoldBackground,
                                     int aWidth, int aHeight, Font aFont, List<ResultLine> aLines)
    {
      this.Text = aCaption;
      mTextFont = aFont;
      mBoldBackground = aBoldBackground;
      SetFormColors();
      mLines = aLines;

      // Set copy to clipboard.
      StringBuilder output = new StringBuilder();
      foreach (ResultLine rl in aLines)
        output.AppendLine(rl.ToString());
      // This replaces the clipboard contents each time a box is built, before it is shown. Each
      // line ends with a newline. SetText takes no empty text, so a box of no lines clears it.
      if (output.Length > 0)
        Clipboard.SetText(output.ToString());
      else
        Clipboard.Clear();
      // The label claims a copy even when an empty box cleared the clipboard; it only becomes
      // visible for forms wider than 600 px.
      copyLbl.Text = "Text copied to clipboard.";


      // Get all of the lengths.
      using (Graphics g = this.CreateGraphics())
      {
        // The lines are measured with the chosen font before either build method or
        // SetScrollValues reads their widths and heights.
        foreach (ResultLine rl in aLines)
          rl.SetLineDimension(g, mTextFont);
      }

      // Build it.
      if (aWidth > 0)
        BuildOutsideIn(aWidth, aHeight);
      else
        BuildInsideOut();

      // Show copy field depending on length of window.
      if (Width > 600)
        copyLbl.Visible = true;

      // Set scroll values.
      SetScrollValues();

      // Center window on screen
      CenterToScreen();
    }

    /// <summary>
    /// Wraps each string in a black ResultLine with the same alignment. An empty list gives an
    /// empty list, which BuildInsideOut still sizes as one row.
    /// </summary>
    public static List<ResultLine> StringToResults(List<string> aLines,
                                                   CenterState aCs)
    {
      List<ResultLine> answers = new List<ResultLine>();
      foreach (string text in aLines)
      {
        ResultLine rl = new ResultLine(0, text, 0, 0, aCs, Brushes.Black);
        answers.Add(rl);
      }

      return answers;
    }

    /// <summary>
    /// Sizes the form from its measured content. Example with one OK button, 5 lines, greatest
    /// width 400 and average height 20: estWidth 410, estHeight 110, form 470 by 240, picture 410
    /// by 110 at (10, 10), vertical bar at x 425, horizontal bar at y 122.
    /// </summary>
    private void BuildInsideOut()
    {
      // By lines.
      int greatestWidth = ResultLine.GetGreatestWidth(mLines);
      int avgHeight = ResultLine.GetAverageHeight(mLines);
      int numLines = mLines.Count;
      // Rows are clamped to 1..LINES_IN_BOX, so 30 lines give a 22-row picture and an empty list
      // gives a one-row picture.
      if (numLines > LINES_IN_BOX)
        numLines = LINES_IN_BOX;
      else if (numLines < 1)
        numLines = 1;

      int estWidth = greatestWidth + 10;
      // Caps the picture at 1200 px; wider lines are reached with the horizontal bar.
      if (estWidth > 1200)
        estWidth = 1200;

      int estHeight = numLines * avgHeight + 10;
      Width = estWidth + 60;
      // With two buttons the form is at least 300 px wide. Example: a greatest width of 100 gives
      // estWidth 110 and Width 170, which is raised to 300; the picture then becomes 270 wide, or
      // 250 when the list has LINES_IN_BOX lines or more.
      if (Width < 300 && mRightBtnType != ButtonType.UNUSED)
      {
        Width = 300;
        if (mLines.Count < LINES_IN_BOX)
          estWidth = Width - 30;
        else
          estWidth = Width - 50;
      }
      Height = estHeight + 40 + 61 + 29;

      // Picture box.
      pictureBox1.Location = new Point(10, 10);
      pictureBox1.Width = estWidth;
      pictureBox1.Height = estHeight;

      // VScrollbar.
      vScrollBar1.Width = 20;
      // The bar's x comes from the form width, not from the picture, so it sits 45 px in from the
      // right edge, counting its own 20 px width.
      vScrollBar1.Location = new Point(Width - vScrollBar1.Width - 25, 10);
      vScrollBar1.Height = pictureBox1.Height;

      // HScrollbar.
      hScrollBar1.Height = 20;
      hScrollBar1.Location = new Point(pictureBox1.Location.X,
                                       pictureBox1.Location.Y
                                       + pictureBox1.Height + 2);
      hScrollBar1.Width = pictureBox1.Width;

      // Button placement uses the form's outer Width and Height set just above.
      SetButtonLocations(Width, Height);
    }

    /// <summary>
    /// Uses the caller's size as given; aHeight is not checked. For example, 800 by 500 gives a
    /// picture of 740 by 386 (with the 34 px button) and a vertical bar at x = 755.
    /// </summary>
    private void BuildOutsideIn(int aWidth, int aHeight)
    {
      // By width/height.
      Width = aWidth;
      Height = aHeight;

      // Picture box.
      pictureBox1.Location = new Point(10, 10);

      // VScrollbar.
      vScrollBar1.Width = 20;
      vScrollBar1.Location = new Point(
          aWidth - vScrollBar1.Width - 25, 10);
      pictureBox1.Width = aWidth - 40 - vScrollBar1.Width;

      // Button locations
      SetButtonLocations(aWidth, aHeight);

      // Picture box - adjust, leaving 20 px for the horizontal bar above the button row.
      pictureBox1.Height = aHeight - leftBtn.Height - 80;

      // VScrollbar - adjust.
      vScrollBar1.Height = pictureBox1.Height;

      // HScrollbar.
      hScrollBar1.Width = pictureBox1.Width;
      hScrollBar1.Height = 20;
      hScrollBar1.Location = new Point(pictureBox1.Location.X,
                                       pictureBox1.Location.Y
                                       + pictureBox1.Height + 2);
    }

    #region Helpers

    // Calculates line height and width.
    public static SizeF LineDimension(Graphics g, Font f, string aText)
    {
      SizeF ans;
      if (aText == "")
        ans = g.MeasureString(" ", f);
      else
        ans = g.MeasureString(aText, f);

      return ans;
    }

    /// <summary>
    /// Sizes each button to its text plus 20 px, with a minimum of 100 px, then places them. It has
    /// to run again whenever the texts or the form size change, as SetButtonLabel does.
    /// </summary>
    private void SetButtonLocations(int aWidth, int aHeight)
    {

      using (Graphics g = this.CreateGraphics())
      {
        SizeF lSize = LineDimension(g, leftBtn.Font, leftBtn.Text);
        leftBtn.Width = (int)lSize.Width + 20;
        if (leftBtn.Width < 100)
          leftBtn.Width = 100;

        SizeF rSize = LineDimension(g, rightBtn.Font, rightBtn.Text);
        rightBtn.Width = (int)rSize.Width + 20;
        if (rightBtn.Width < 100)
          rightBtn.Width = 100;

        // Two buttons sit either side of the centre; a single left button is centred and the right
        // one is hidden.
        if (mRightBtnType != ButtonType.UNUSED)
        {
          SetButtonLocation(leftBtn, aWidth, aHeight, -1);
          SetButtonLocation(rightBtn, aWidth, aHeight, +1);
          rightBtn.Visible = true;
        }
        else
        {
          SetButtonLocation(leftBtn, aWidth, aHeight, 0);
          rightBtn.Location = new Point(0, 0);
          rightBtn.Visible = false;
        }

        // The copy label shares the top of the button row, at the left edge.
        copyLbl.Location = new Point(10, leftBtn.Location.Y);

      }
    }

    /// <summary>
    /// aDir -1 puts the button left of centre, +1 right of it and 0 centred; all are then shifted
    /// left by 8 px. Example: parent width 470 and 100 px buttons give left x = 235 - 100 - 10 - 8
    /// = 117 and right x = 235 + 10 - 8 = 237, a 20 px gap; one centred leftBtn, whose margin is
    /// zero, gets 235 - 50 - 8 = 177. Y is the parent height less the button height and 45.
    /// </summary>
    private void SetButtonLocation(Button aBtn, int aParentWidth,
                                   int aParentHeight, int aDir)
    {
      int butShift = 8;
      int halfBtn = aBtn.Width / 2;
      int butX;
      if (aDir > 0)
        butX = (aParentWidth / 2) + 10;
      else if (aDir == 0)
        butX = (aParentWidth / 2) - halfBtn - aBtn.Margin.Left;
      else
        butX = (aParentWidth / 2) + (aDir * aBtn.Width) - 10;

      int butY = aParentHeight - aBtn.Height - 45;
      aBtn.Location = new Point(butX - butShift, butY);
    }

    /// <summary>
    /// Needs pictureBox1 sized and the lines measured, so it runs after the build step.
    /// </summary>
    private void SetScrollValues()
    {
      // VERTICAL SLIDER
      vScrollBar1.Minimum = 0;
      // There is one scroll position per line, and the position is the first line painted. An
      // empty list keeps Maximum at 0.
      vScrollBar1.Maximum = mLines.Count - 1;
      if (vScrollBar1.Maximum < 0)
        vScrollBar1.Maximum = 0;

      vScrollBar1.SmallChange = 1;

      // HORIZONTAL SLIDER
      int xMax = ResultLine.GetGreatestWidth(mLines);
      hScrollBar1.Minimum = 0;
      int extra = (xMax - pictureBox1.Width);
      if (extra < 0)
        extra = 0;

      // This is 20% of the picture width plus the overflow. Example: a 400 px picture and a widest
      // line of 600 give extra 200, Maximum 280, SmallChange 14 and LargeChange 35; a ScrollBar's
      // highest reachable value is Maximum - LargeChange + 1, here 246.
      hScrollBar1.Maximum = (int)(pictureBox1.Width + extra
                                  - (pictureBox1.Width * 0.8));

      if (hScrollBar1.Maximum < 0)
        hScrollBar1.Maximum = 0;

      hScrollBar1.SmallChange = hScrollBar1.Maximum / 20;
      hScrollBar1.LargeChange = hScrollBar1.Maximum / 8;

      // Large changes.
      int height = ResultLine.GetAverageHeight(mLines);

      int rowsPerPage = 0;
      if (height > 0)
        rowsPerPage = pictureBox1.Height / height;

      if (rowsPerPage < 1 || rowsPerPage >= mLines.Count)
      {
        rowsPerPage = 1;
        vScrollBar1.Visible = false;
      }
      else
      {
        vScrollBar1.Visible = true;
      }

      // X Hidden if width is too small.
      if (xMax >= pictureBox1.Width)
        hScrollBar1.Visible = true;
      else
        hScrollBar1.Visible = false;

      // Set the large change for the vertical scroller.
      vScrollBar1.LargeChange = rowsPerPage;
    }

    /// <summary>
    /// Changes only the texts and reruns button layout at the current form size. The results still
    /// follow the button types from the MessageBoxButtons value, and a right button of type UNUSED
    /// stays hidden whatever its text.
    /// </summary>
    public void SetButtonLabel(string aLeftBtnText, string aRightBtnText)
    {
      leftBtn.Text = aLeftBtnText;
      rightBtn.Text = aRightBtnText;

      // Reset locations.
      SetButtonLocations(Width, Height);
    }

    #endregion

    #region Buttons - Updating / Setting Colors

    /// <summary>
    /// Any value other than OKCancel and YesNo, such as YesNoCancel, falls through to a single OK
    /// button.
    /// </summary>
    private void SetButtonTypes(MessageBoxButtons aMbb)
    {
      mMessageButtons = aMbb;
      switch (aMbb)
      {
        case MessageBoxButtons.OKCancel:
          mLeftBtnType = ButtonType.OK;
          leftBtn.Text = "OK";
          mRightBtnType = ButtonType.CANCEL;
          rightBtn.Text = "CANCEL";
          break;
        case MessageBoxButtons.YesNo:
          mLeftBtnType = ButtonType.YES;
          leftBtn.Text = "YES";
          mRightBtnType = ButtonType.NO;
          rightBtn.Text = "NO";
          break;
        default:
          mLeftBtnType = ButtonType.OK;
          leftBtn.Text = "OK";
          mRightBtnType = ButtonType.UNUSED;
          rightBtn.Text = "";
          break;
      }
    }

    /// <summary>
    /// UNUSED maps to Cancel; a value outside the enum gives OK.
    /// </summary>
    public static DialogResult BtnTypeToDialogResult(ButtonType aType)
    {
      switch (aType)
      {
        case ButtonType.OK:
          return DialogResult.OK;
        case ButtonType.CANCEL:
          return DialogResult.Cancel;
        case ButtonType.YES:
          return DialogResult.Yes;
        case ButtonType.NO:
          return DialogResult.No;
        case ButtonType.UNUSED:
          return DialogResult.Cancel;
      }
      return DialogResult.OK;
    }

    // Sets the new colors.
    private void SetFormColors()
    {
      if (mBoldBackground)
        SetBoldBackground();
      else
        SetNormalBackground();
    }

    /// <summary>
    /// Public, so a caller can switch colors after construction; only the form and the left button
    /// are recolored, and the right button keeps its designer look.
    /// </summary>
    public void SetNormalBackground()
    {
      mForeColorBrush = Brushes.Black;
      BackColor = Color.WhiteSmoke;
      leftBtn.BackColor = Color.Gainsboro;
      leftBtn.ForeColor = Color.Black;
    }


    public void SetBoldBackground()
    {
      mForeColorBrush = Brushes.DarkRed;
      BackColor = Color.LightGray;
      leftBtn.BackColor = Color.Gray;
      leftBtn.ForeColor = Color.DarkRed;
    }
    #endregion

    #region SHOW FUNCTIONS

    /// <summary>
    /// The font is 14 pt, bold only with the bold background, and the default alignment is LEFT,
    /// unlike the CENTER of the list overload. Passing -1 sizes the box from its content, and the
    /// helper disposes both the font and the box when the dialog returns.
    /// </summary>
    public static DialogResult Show(string aCaption, string errmsg,
                             Control aParent = null, bool aBoldBackground = false,
                             CenterState aCs = CenterState.LEFT,
                             MessageBoxButtons aMbb = MessageBoxButtons.OK)
    {
      List<string> err = new List<string>();
      err.Add(errmsg);
      Font f;
      if (aBoldBackground)
        f = new Font(@"Microsoft Sans Serif", 14.0f, FontStyle.Bold);
      else
        f = new Font(@"Microsoft Sans Serif", 14.0f);
      using (f)
      using (ResultBox w = new ResultBox(aCaption, aBoldBackground, aCs, -1, -1, f,
                                         err, aMbb))
        return w.ShowDialog(aParent);
    }

    /// <summary>
    /// Uses 12 pt bold whatever the background.
    /// </summary>
    public static DialogResult Show(string aCaption, List<string> errmsgs,
                      Control aParent = null, bool aBoldBackground = false,
                      CenterState aCs = CenterState.CENTER,
                      MessageBoxButtons aMbb = MessageBoxButtons.OK)
    {
      using (Font f = new Font(@"Microsoft Sans Serif", 12.0f, FontStyle.Bold))
      using (ResultBox w = new ResultBox(aCaption, aBoldBackground, aCs,
                                         -1, -1, f, errmsgs, aMbb))
        return w.ShowDialog(aParent);
    }

    /// <summary>
    /// The warning and error helpers always use the bold background and a fixed caption.
    /// </summary>
    public static DialogResult ShowWarning(string errmsg,
                          Control aParent = null,
                          CenterState aCs = CenterState.CENTER,
                          MessageBoxButtons aMbb = MessageBoxButtons.OK)
    {
      string capt = @"Warning";
      List<string> errs = new List<string>();
      errs.Add(errmsg);
      using (Font f = new Font(@"Microsoft Sans Serif", 12.0f, FontStyle.Bold))
      using (ResultBox w = new ResultBox(capt, true, aCs, -1, -1, f, errs, aMbb))
        return w.ShowDialog(aParent);
    }

    public static DialogResult ShowWarning(List<string> errmsgs,
                    Control aParent = null,
                    CenterState aCs = CenterState.CENTER,
                    MessageBoxButtons aMbb = MessageBoxButtons.OK)
    {
      string capt = @"Warning";
      using (Font f = new Font(@"Microsoft Sans Serif", 12.0f, FontStyle.Bold))
      using (ResultBox w = new ResultBox(capt, true, aCs, -1, -1, f, errmsgs, aMbb))
        return w.ShowDialog(aParent);
    }

    public static DialogResult ShowError(string errmsg,
                      Control aParent = null,
                      CenterState aCs = CenterState.CENTER,
                      MessageBoxButtons aMbb = MessageBoxButtons.OK)
    {
      string capt = @"Error";
      List<string> errs = new List<string>();
      errs.Add(errmsg);
      using (Font f = new Font(@"Microsoft Sans Serif", 12.0f, FontStyle.Bold))
      using (ResultBox w = new ResultBox(capt, true, aCs, -1, -1, f, errs, aMbb))
        return w.ShowDialog(aParent);
    }

    public static DialogResult ShowError(List<string> errmsgs,
                      Control aParent = null,
                      CenterState aCs = CenterState.CENTER,
                      MessageBoxButtons aMbb = MessageBoxButtons.OK)
    {
      string capt = @"Error";
      using (Font f = new Font(@"Microsoft Sans Serif", 12.0f, FontStyle.Bold))
      using (ResultBox w = new ResultBox(capt, true, aCs, -1, -1, f, errmsgs, aMbb))
        return w.ShowDialog(aParent);
    }

    /// <summary>
    /// Shows the box without an owner window, since ShowDialog gets no parent.
    /// </summary>
    public static DialogResult ShowFormatted(string aCaption, string aText, Brush aColor,
                             CenterState aCs = CenterState.LEFT,
                             MessageBoxButtons aMbb = MessageBoxButtons.OK)
    {
      List<ResultLine> ans = new List<ResultLine>();
      ans.Add(new ResultLine(aText, aColor, aCs));
      using (Font lFont = new Font(@"Arial", 12.0f, FontStyle.Bold))
      using (ResultBox f = new ResultBox(aCaption, false, -1, -1, lFont, ans, aMbb))
        return f.ShowDialog();
    }

    /// <summary>
    /// The caller's font is not disposed here, as in the other sized overloads. The right button is
    /// relabelled Cancel, but it shows only when aMbb names two buttons.
    /// </summary>
    public static DialogResult ShowFormatted(string aCaption, bool aBoldBackground,
                           int aWidth, int aHeight, Font aFont,
                           Control aParent, List<ResultLine> errmsgs,
                           MessageBoxButtons aMbb = MessageBoxButtons.OK)
    {
      using (ResultBox w = new ResultBox(aCaption, aBoldBackground, aWidth, aHeight,
                                         aFont, errmsgs, aMbb))
      {
        w.SetButtonLabel(@"OK", "Cancel");
        return w.ShowDialog(aParent);
      }
    }


    // No size
    public static DialogResult Show(string aCaption, bool aBoldBackground,
                  CenterState aCs,
                  Control aParent, string errmsg,
                  MessageBoxButtons aMbb = MessageBoxButtons.OK)
    {
      List<string> err = new List<string>();
      err.Add(errmsg);
      using (Font f = new Font(@"Microsoft Sans Serif", 12.0f, FontStyle.Bold))
      using (ResultBox w = new ResultBox(aCaption, aBoldBackground, aCs, -1, -1, f,
                                         err, aMbb))
        return w.ShowDialog(aParent);
    }

    /// <summary>
    /// The array is copied into a list before the box takes it.
    /// </summary>
    public static DialogResult Show(string aCaption, bool aBoldBackground,
                  CenterState aCs,
                  Control aParent, string[] errmsgs,
                  MessageBoxButtons aMbb = MessageBoxButtons.OK)
    {
      using (Font f = new Font(@"Microsoft Sans Serif", 12.0f, FontStyle.Bold))
      using (ResultBox w = new ResultBox(aCaption, aBoldBackground, aCs, -1, -1, f,
                                         errmsgs.ToList<string>(), aMbb))
        return w.ShowDialog(aParent);
    }

    public static DialogResult Show(string aCaption, bool aBoldBackground,
                  CenterState aCs,
                  Control aParent, List<string> errmsgs,
                  MessageBoxButtons aMbb = MessageBoxButtons.OK)
    {
      using (Font f = new Font(@"Microsoft Sans Serif", 12.0f, FontStyle.Bold))
      using (ResultBox w = new ResultBox(aCaption, aBoldBackground,
                                         aCs, -1, -1, f, errmsgs, aMbb))
        return w.ShowDialog(aParent);
    }

    // Specified size.
    public static DialogResult Show(string aCaption, bool aBoldBackground, CenterState aCs,
                    int aWidth, int aHeight, Font aFont,
                    Control aParent, string errmsg,
                    MessageBoxButtons aMbb = MessageBoxButtons.OK)
    {
      List<string> err = new List<string>();
      err.Add(errmsg);
      // A width above zero uses BuildOutsideIn with the given size; otherwise the box sizes
      // itself.
      using (ResultBox w = new ResultBox(aCaption, aBoldBackground, aCs,
                                         aWidth, aHeight, aFont,
                                         err, aMbb))
        return w.ShowDialog(aParent);
    }

    public static DialogResult Show(string aCaption, bool aBoldBackground, CenterState aCs,
                    int aWidth, int aHeight, Font aFont,
                    Control aParent, List<string> errmsgs,
                    MessageBoxButtons aMbb = MessageBoxButtons.OK)
    {
      using (ResultBox w = new ResultBox(aCaption, aBoldBackground, aCs,
                                         aWidth, aHeight, aFont,
                                         errmsgs, aMbb))
        return w.ShowDialog(aParent);
    }

    public static DialogResult Show(string aCaption, bool aBoldBackground, CenterState aCs,
                    int aWidth, int aHeight, Font aFont,
                    Control aParent, string[] errmsgs,
                    MessageBoxButtons aMbb = MessageBoxButtons.OK)
    {
      using (ResultBox w = new ResultBox(aCaption, aBoldBackground, aCs,
                                         aWidth, aHeight, aFont,
                                         errmsgs.ToList<string>(), aMbb))
        return w.ShowDialog(aParent);
    }
    #endregion

    #region Events

    /// <summary>
    /// Redraws the visible rows on each paint. Lines from mCurIdx are drawn into an off-screen
    /// bitmap from y 5 until the running y passes the bottom or the list ends, and then a
    /// picture-sized window of that bitmap is copied in. Content beyond 5500 by 1500 px is cut off.
    /// </summary>
    private void pictureBox1_Paint(object sender, PaintEventArgs e)
    {
      Graphics g = e.Graphics;
      g.Clear(BackColor);

      // Create bitmap.
      Bitmap bmp = new Bitmap(5500, 1500);
      Graphics gBmp = Graphics.FromImage(bmp);
      gBmp.Clear(BackColor);
      int y = 5;
      // The i >= mLines.Count - 1 check ends the loop at the last line; an empty list never enters
      // it.
      for (int i = mCurIdx; i < mCurIdx + mLines.Count; i++)
      {
        ResultLine rl = mLines[i];
        rl.DoPaint(gBmp, mTextFont, pictureBox1.Width, y, 0);
        y += mLines[i].PixelHeight;
        // The test runs after y grows, so a row that straddles the bottom is still drawn and then
        // cut off by the copy.
        if (y > pictureBox1.Location.Y + pictureBox1.Height
            || i >= (mLines.Count - 1))
        {
          break;
        }
      }

      // Move picture.
      Rectangle destRect = new Rectangle(mCurXIdx, 0,
                                         pictureBox1.Width, pictureBox1.Height);
      Rectangle srcRect = new Rectangle(0, 0,
                                        pictureBox1.Width, pictureBox1.Height);
      // DrawImage takes the destination rectangle first, so the bitmap region starting at x
      // mCurXIdx is drawn at the picture's origin. Example: an offset of 120 and a 400 px picture
      // show bitmap columns 120 to 519.
      g.DrawImage(bmp, srcRect, destRect, GraphicsUnit.Pixel);
      gBmp.Dispose();
      bmp.Dispose();
    }

    /// <summary>
    /// Invalidate queues a repaint that reads the new index.
    /// </summary>
    private void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
    {
      mCurIdx = e.NewValue;
      pictureBox1.Invalidate();
    }

    private void hScrollBar1_Scroll(object sender, ScrollEventArgs e)
    {
      mCurXIdx = e.NewValue;
      pictureBox1.Invalidate();
    }

    /// <summary>
    /// Returns the result mapped from this button's type and closes the modal dialog.
    /// </summary>
    private void leftBtn_Click(object sender, EventArgs e)
    {
      DialogResult = BtnTypeToDialogResult(mLeftBtnType);
      Close();
    }

    private void rightBtn_Click(object sender, EventArgs e)
    {
      DialogResult = BtnTypeToDialogResult(mRightBtnType);
      Close();
    }

    #endregion

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      // base.Dispose also disposes the child controls held in Controls.
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.copyLbl = new System.Windows.Forms.Label();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
      this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
      this.leftBtn = new System.Windows.Forms.Button();
      this.rightBtn = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.SuspendLayout();
      // 
      // pictureBox1
      // 
      this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.pictureBox1.Location = new System.Drawing.Point(12, 12);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(508, 246);
      this.pictureBox1.TabIndex = 0;
      this.pictureBox1.TabStop = false;
      this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
      // 
      // vScrollBar1
      // 
      this.vScrollBar1.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.vScrollBar1.Location = new System.Drawing.Point(529, 13);
      this.vScrollBar1.Name = "vScrollBar1";
      this.vScrollBar1.Size = new System.Drawing.Size(17, 245);
      this.vScrollBar1.TabIndex = 1;
      this.vScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar1_Scroll);
      // 
      // hScrollBar1
      // 
      this.hScrollBar1.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.hScrollBar1.Location = new System.Drawing.Point(529, 13);
      this.hScrollBar1.Name = "hScrollBar1";
      this.hScrollBar1.Size = new System.Drawing.Size(17, 245);
      this.hScrollBar1.TabIndex = 1;
      this.hScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar1_Scroll);
      // 
      // copyLbl
      // 
      this.copyLbl.AutoSize = true;
      this.copyLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.copyLbl.ForeColor = System.Drawing.Color.DarkRed;
      this.copyLbl.Location = new System.Drawing.Point(12, 277);
      this.copyLbl.Name = "copyLbl";
      this.copyLbl.Size = new System.Drawing.Size(35, 13);
      this.copyLbl.TabIndex = 0;
      this.copyLbl.Text = "Text not copied.";
      this.copyLbl.Visible = false;
      // 
      // leftBtn
      // 
      this.leftBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.leftBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.leftBtn.Location = new System.Drawing.Point(168, 277);
      this.leftBtn.Margin = new System.Windows.Forms.Padding(0);
      this.leftBtn.Name = "leftBtn";
      this.leftBtn.Size = new System.Drawing.Size(100, 34);
      this.leftBtn.TabIndex = 2;
      this.leftBtn.Text = "LEFT";
      this.leftBtn.UseVisualStyleBackColor = true;
      this.leftBtn.Click += new System.EventHandler(this.leftBtn_Click);
      // 
      // rightBtn
      // 
      this.rightBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.rightBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.rightBtn.Location = new System.Drawing.Point(278, 277);
      this.rightBtn.Name = "rightBtn";
      this.rightBtn.Size = new System.Drawing.Size(100, 34);
      this.rightBtn.TabIndex = 3;
      this.rightBtn.Text = "RIGHT";
      this.rightBtn.UseVisualStyleBackColor = true;
      this.rightBtn.Click += new System.EventHandler(this.rightBtn_Click);
      // 
      // ResultBox
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(555, 323);
      this.Controls.Add(this.rightBtn);
      this.Controls.Add(this.leftBtn);
      this.Controls.Add(this.hScrollBar1);
      this.Controls.Add(this.vScrollBar1);
      this.Controls.Add(this.pictureBox1);
      this.Controls.Add(this.copyLbl);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ResultBox";
      this.Text = "Results";
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
