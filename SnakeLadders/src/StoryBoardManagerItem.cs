namespace SnakeLadders {
  using System;
  using System.IO;
  using System.Text;
  using System.Xml.Serialization;
  using static IdLibrary;
  using NLog;
  using System.Windows;
  using System.Windows.Media.Animation;
  using System.Windows.Controls;
  using System.Windows.Shapes;

  /// Holds one storyboard with its name, type, order and the action to run when it completes
  [Serializable]
  public class StoryBoardManagerItem {

    public static string CLASS_NAME = typeof(StoryBoardManagerItem).ToString();
    private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

    public enum StoryType {
      SINGLE,
      SEQUENCE,
      PREDEFINED
    }
    private string mName;
    private StoryType mType;
    private int mOrder;
    private System.Windows.Media.Animation.Storyboard mBoard;
    private System.Action<Object> mEndingAction;
    private object mEndingArg;
    private Window mWindow;

    public string NameValue {
      get { return mName; }
      set { mName = value; }
    }

    public StoryType TypeValue {
      get { return mType; }
      set { mType = value; }
    }

    public int OrderValue {
      get { return mOrder; }
      set { mOrder = value; }
    }

    public Storyboard BoardValue {
      get { return mBoard; }
      set { mBoard = value; }
    }

    /// A delegate can't be written to XML, so it is left out, as the window is.
    [XmlIgnore]
    public System.Action<Object> EndingActionValue {
      get { return mEndingAction; }
      set { mEndingAction = value; }
    }

    public Object EndingArg {
      get { return mEndingArg; }
      set { mEndingArg = value; }
    }



    /// Empty Constructor
    /// Establish default values for a new object
    public StoryBoardManagerItem() {
      Reset();
    }



    /// Constructor
    /// <param name='aName'> mName property </param>
    /// <param name='aType'> mType property </param>
    /// <param name='aOrder'> mOrder property </param>
    /// <param name='aBoard'> mBoard property </param>
    /// <param name='aEndingArg'> mEndingArg property </param>
    /// <param name='aEndingAction'> mEndingAction property </param>
    /// <param name='aWindow'> mWindow property </param>
    public StoryBoardManagerItem(string aName, StoryType aType, int aOrder, Storyboard aBoard, Object aEndingArg, System.Action<Object> aEndingAction, Window aWindow) {
      Set(aName, aType, aOrder, aBoard, aEndingArg, aEndingAction, aWindow);
    }

    /// Copy constructor
    /// <param name="aItem">Instance of this class used to build the new instance</param>
    public StoryBoardManagerItem(StoryBoardManagerItem aItem) {
      // The new item shares the source's board and window; see Set(StoryBoardManagerItem).
      Set(aItem);
    }

    /// Constructor, this is a specialized constructor which builds a storyboard around a DoubleAnimation of a shape
    public StoryBoardManagerItem(Window aWindow, Shape aShape, DoubleAnimation aDoubleAnimation, string aName, StoryType aType, int aOrder, Object aEndingArg, System.Action<Object> aEndingAction, PropertyPath aProperty) {
      mName = aName;
      mType = aType;
      mOrder = aOrder;
      mEndingArg = aEndingArg;
      mEndingAction = aEndingAction;
      mBoard = new Storyboard();
      mWindow = aWindow;

      string lErr;
      // The window must be assigned first, because registration adds the shape's name to that
      // window's name scope. The storyboard later resolves its target by that name when it begins
      // against mWindow. If the name is already taken, the older element is replaced.
      if (!RegisterShapeName(aShape, out lErr)) {
        throw new ApplicationException("StoryBoardManagerItem: got err: " + lErr);
      }

      // The handler is attached to the animation, not to the board, so it fires when this one
      // child finishes. It is added before the animation goes into the board.
      aDoubleAnimation.Completed += new EventHandler(AnimCompleted);
      mBoard.Children.Add(aDoubleAnimation);
      Storyboard.SetTargetName(aDoubleAnimation, aShape.Name);
      Storyboard.SetTargetProperty(aDoubleAnimation, aProperty);
    }

    /// Constructor, this is the specialized constructor which builds a storyboard around a DoubleAnimation of an image
    public StoryBoardManagerItem(Window aWindow, Image aShape, DoubleAnimation aDoubleAnimation, string aName, StoryType aType, int aOrder, Object aEndingArg, System.Action<Object> aEndingAction, PropertyPath aProperty) {
      mName = aName;
      mType = aType;
      mOrder = aOrder;
      mEndingArg = aEndingArg;
      mEndingAction = aEndingAction;
      mBoard = new Storyboard();
      mWindow = aWindow;

      string lErr;
      if (!RegisterImageName (aShape, aName, out lErr)) {
        throw new ApplicationException("StoryBoardManagerItem: got err: " + lErr);
      }

      aDoubleAnimation.Completed += new EventHandler(AnimCompleted);
      mBoard.Children.Add(aDoubleAnimation);
      Storyboard.SetTargetName(aDoubleAnimation, aName);
      Storyboard.SetTargetProperty(aDoubleAnimation, aProperty);
    }

    private void AnimCompleted(object sender, EventArgs e) {
        logger.Info("sbmi.AnimCompleted:1:");

        // The board is stopped before the ending action runs, so the action always sees a stopped
        // board. The action can then start another item without this one still running.
        mBoard.Stop(mWindow);
        // A null ending action is allowed and simply skipped. The stored argument is passed
        // through unchanged, and it may be null.
        mEndingAction?.Invoke (mEndingArg);
    }


    /// Establish initial values
    public void Reset() {
      // These are the defaults for an unset item: order -1 and no board, window or action. An item
      // deserialized from XML starts from these values.
      mName = "unused";
      mType = StoryType.SINGLE;
      mOrder = -1;
      mBoard = null;
      mEndingArg = null;
      mEndingAction = null;
      mWindow = null;
    }

    /// Set all property values
    /// <param name='aName'> mName property </param>
    /// <param name='aType'> mType property </param>
    /// <param name='aOrder'> mOrder property </param>
    /// <param name='aBoard'> mBoard property </param>
    /// <param name='aEndingArg'> mEndingArg property </param>
    /// <param name='aEndingAction'> mEndingAction property </param>
    /// <param name='aWindow'> mWindow property </param>
    public void Set(string aName, StoryType aType, int aOrder, Storyboard aBoard, Object aEndingArg, System.Action<Object> aEndingAction, Window aWindow) {
      mName = aName;
      mType = aType;
      mOrder = aOrder;
      mBoard = aBoard;
      mEndingArg = aEndingArg;
      mEndingAction = aEndingAction;
      mWindow = aWindow;
    }

    /// Set this instance values from another instance
    /// <param name="aFrom">Instance of this class used to set this instance</param>
    public void Set(StoryBoardManagerItem aFrom) {
      // This is a shallow copy. The Storyboard, window, action and argument are shared references,
      // so stopping one item's board also stops the copy's board.
      mName = aFrom.mName;
      mType = aFrom.mType;
      mOrder = aFrom.mOrder;
      mBoard = aFrom.mBoard;
      mEndingArg = aFrom.mEndingArg;
      mEndingAction = aFrom.mEndingAction;
      mWindow = aFrom.mWindow;
    }

    /// to string with a null check
    /// <param name="aValue"> instance to convert to string, uses static</param>
    public static string ToStringP(StoryBoardManagerItem aValue) {
      if (aValue == null) {
        return "null"; 
      } else {
        return aValue.ToString();
      }
    }

    /// Short one line output
    public override string ToString() {
      // The window itself is never printed, only whether it is set.
      return  "mName='" + mName + "', mType=" + mType + ", mOrder=" + mOrder + ", mBoard=" + mBoard + ", mEndingAction=" + mEndingAction + ", mWindow=" + ((mWindow != null) ? "set" : "null");
    }



    /// More verbose log output with spacing
    /// <param name="aLevel"> determines if method actually executes </param>
    /// <param name="aIndent"> indent to allow differentiation of print blocks </param>
    /// <param name="aHeader"> text to associate with this print </param>
    /// <param name="aDepth"> determines how much becomes print. used to differentiate print levels </param>
    public void Logit(LogLevel aLevel, string aIndent, string aHeader, LogDocDepth aDepth) {
      string lOut = LogitDetailToString(aLevel, aIndent, aHeader, aDepth);
      logger.Log(aLevel, lOut);
    }

    /// More verbose log output with spacing
    /// <param name="aLevel"> determines if method actually executes </param>
    /// <param name="aIndent"> indent to allow differentiation of print blocks </param>
    /// <param name="aHeader"> text to associate with this print </param>
    /// <param name="aDepth"> determines how much becomes print. used to differentiate print levels </param>
    public string LogitDetailToString(LogLevel aLevel, string aIndent, string aHeader, LogDocDepth aDepth) {
      // This returns an empty string when the level is not enabled, so callers can log the result
      // without checking first.
      if (!WithinLoggerLevel(logger, aLevel)) {
        return "";  // blank string if not enough
      }

      StringBuilder lMsg = new StringBuilder();
      // MINIMUM gives the single ToString line; every other depth gives the multi-line block.
      if(aDepth == LogDocDepth.MINIMUM) { // just one liner 
        lMsg.Append (aIndent + aHeader + " "+ ToString());
        return lMsg.ToString();
      }

      lMsg.AppendLine(aIndent + aHeader + " StoryBoardManagerItem (" + aDepth + "):");
      lMsg.AppendLine(aIndent + "    mName='" + mName + "', mType=" + mType + ", mOrder=" + mOrder);

      lMsg.AppendLine(aIndent + "    mBoard=" + mBoard + ", mEndingAction=" + mEndingAction + ", mWindow=" + ((mWindow != null) ? "set" : "null"));

      lMsg.AppendLine(aIndent + "    End of StoryBoardManagerItem");

      return lMsg.ToString();
    }



    /// StoryBoardManagerItem To Xml string representation
    /// <returns> Xml string </returns>
    public string ToXML() {
      try {
        // XmlSerializer writes only the public read/write properties, which are name, type, order,
        // board and ending argument; the ending action is ignored.
        XmlSerializer lSerializer = new XmlSerializer(typeof(StoryBoardManagerItem));
        using (StringWriter lWriter = new Utf8StringWriter()) {
          lSerializer.Serialize(lWriter, this);
          return lWriter.ToString();
        }
      } catch (Exception ex) {
        logger.Error("ToXML: Exception '" + ex + "'");
        throw new Exception("ToXML", ex);
      }
    }

    /// Xml string to StoryBoardManagerItem conversion
    /// <param name="xml"> Xml string which represents a StoryBoardManagerItem </param>
    /// <returns> StoryBoardManagerItem </returns>
    public StoryBoardManagerItem FromXML(string xml) {
      StoryBoardManagerItem lOut = null;
      // Null or empty input returns null instead of throwing. Only parse failures are rethrown,
      // wrapped with the method name.
      if ((xml != null) && xml.Length > 0) {
        try {
          XmlSerializer lSerializer = new XmlSerializer(typeof(StoryBoardManagerItem));
          lOut = (StoryBoardManagerItem)lSerializer.Deserialize(new StringReader(xml));
        } catch (Exception ex) {
          logger.Error("FromXML: Got exception '" + ex + "'");
          throw new Exception("FromXML", ex);
        }
      }
      return lOut;
    }

    /// Writes this instance to the filesystem as an xml file
    /// <param name="fileName"> the name of the file or path/file name, whichever is required to support the save</param>
    public bool WriteFile(string fileName) {
      try {
        // Any failure is logged and reported as false. Callers get no exception.
        using (StreamWriter lStreamWriter = new StreamWriter(fileName)) {
          lStreamWriter.Write(ToXML());
        }
      } catch (Exception e) {
        logger.Info("WriteFile: Got exception '" + e + "'");
        return false;
      }
      return true;
    }




    /// Reads this instance from the filesystem as an xml file
    /// <param name="fileName"> the name of the xml file</param>
    public bool ReadFile(string fileName) {
      try {
        StreamReader lStreamReader = new StreamReader(fileName);
        string lXmlData = lStreamReader.ReadToEnd();
        lStreamReader.Close();
        StoryBoardManagerItem lReadStoryBoardManagerItem = FromXML(lXmlData);
        // mWindow has no public property and the ending action is ignored, so XML carries neither.
        // After a read both are null, and the window must be set again before BeginStory or
        // registration. An empty file makes FromXML return null, so Set throws and the method
        // returns false.
        Set(lReadStoryBoardManagerItem);
      } catch (Exception e) {
        logger.Info("ReadFile: Got exception '" + e + "'");
        return false;
      }
      return true;
    }


    /// Static method to test the StoryBoardManagerItem class. 
    public static bool Tester() {
      string lFilen = "testStoryBoardManager.xml";
      logger.Info("");
      logger.Info("Tester:1:");

      StoryBoardManagerItem lBB, lBD, lBW;
      try {
        lBB = new StoryBoardManagerItem();
        lBD = BuildSample(1);
        // The copy shares lBD's fields, and only its name is changed afterwards.
        lBW = new StoryBoardManagerItem(lBD);
        lBW.NameValue = "bbb";
      } catch (Exception ex) {
        logger.Error("Tester: Constructor test got ex: " + ex);
        return false;
      }

      try {
        logger.Info("Tester: ToStringP(fi2)=[" + StoryBoardManagerItem.ToStringP(lBD) + "]");
        logger.Info("");
        lBD.Logit(LogLevel.Info, "", "Tester: Logit without indent:", LogDocDepth.MAX);
        lBW.Logit(LogLevel.Info, "   ", "Tester: Logit with indent:", LogDocDepth.MINIMUM);
      } catch (Exception ex) {
        logger.Error("Tester: Logit test got ex: " + ex);
        return false;
      }

      try {
        logger.Info("");
        if (!lBD.WriteFile(lFilen)) {
          logger.Info("Tester: WriteFile(" + lFilen + ") failed, returning false");
          return false;
        }

        // lBB starts from defaults, so after reading it should match lBD's saved fields.
        if (!lBB.ReadFile(lFilen)) {
          logger.Info("Tester: Read " + lFilen + " failed, returning false");
          return false;
        }
        lBB.Logit(LogLevel.Info, "", "Tester: Read " + lFilen + ":", LogDocDepth.MAX);
      } catch (Exception ex) {
        logger.Error("Tester: Read/Write test got ex: " + ex);
        return false;
      }
      logger.Info("Tester: tests completed successfully");
      return true;
    }

    /// <summary>
    /// Values 1 to 3 give names "aaa", "bbb" and "ccc" with matching order. Any other value gives
    /// the Reset defaults. All samples have no board, window or action.
    /// </summary>
    public static StoryBoardManagerItem BuildSample(int aValue) {
      logger.Info("BuildSample: aValue='" + aValue + "'");
      StoryType lType = StoryType.SINGLE;
      Storyboard lBoard = null;
      Action<Object> lEndingAction = null;
      Window lWindow = null;

      if (aValue == 1) {
        string lName = "aaa";
        int lOrder = 1;
        return new StoryBoardManagerItem(lName, lType, lOrder, lBoard, null, lEndingAction, lWindow);
      } else if (aValue == 2) {
        string lName = "bbb";
        int lOrder = 2;
        return new StoryBoardManagerItem(lName, lType, lOrder, lBoard, null, lEndingAction, lWindow);
      } else if (aValue == 3) {
        string lName = "ccc";
        int lOrder = 3;
        return new StoryBoardManagerItem(lName, lType, lOrder, lBoard, null, lEndingAction, lWindow);
      } else {
        return new StoryBoardManagerItem();
      }
    }

    public bool UpdateSample() {
      mName = "bbb";
      logger.Info("UpdateSample:1: mName = " + mName);
      return true;
    }

    public bool RegisterShapeName(Shape aShape, out string aErrmsg) {
      aErrmsg = null;
      try {
        // RegisterName throws when the name already exists in the scope. The fallback unregisters
        // the old holder and registers this shape, so the latest shape with a given name wins.
        // Only a failure of the second attempt is reported, and it returns false rather than
        // throwing.
        mWindow.RegisterName(aShape.Name, aShape);
      } catch (Exception) {
        try {
          mWindow.UnregisterName(aShape.Name);
          mWindow.RegisterName(aShape.Name, aShape);

        } catch (Exception e) {
          aErrmsg = "RegisterShapeName: Name '" + aShape.Name + "' unregister/register combination failed. Err:" + e;
          return false;
        }
      }
      return true;
    }

    public bool RegisterImageName(Image aShape, string aName, out string aErrmsg) {
      aErrmsg = null;
      try {
        // This uses the same replace-on-duplicate rule as RegisterShapeName, but keyed by aName.
        mWindow.RegisterName(aName, aShape);
      } catch (Exception) {
        try {
          mWindow.UnregisterName(aName);
          mWindow.RegisterName(aName, aShape);

        } catch (Exception e) {
          aErrmsg = "RegisterImageName: Name '" + aName + "' unregister/register combination failed. Err:" + e;
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// This requires a board; an item from the empty constructor or from BuildSample has none and
    /// throws here. Passing true keeps the board controllable, which pause and stop rely on.
    /// </summary>
    public void BeginStory(bool aControllable) {
      if(mBoard == null) {
        throw new ApplicationException("BeginStory: no storyboard");
      }
      mBoard.Begin(mWindow, aControllable);
    }

    /// <summary>
    /// Call this only after a board is set and begun. Pause and stop act on the board as begun
    /// against mWindow.
    /// </summary>
    public void PauseStory() {
      mBoard.Pause(mWindow);
    }

    public void StopStory() {
        logger.Info("sbmi.StopStory:1:");

        mBoard.Stop(mWindow);
    }


  }
}
