/*
 * Keeps an ordered list of storyboard items that can be copied, searched, logged and saved to or
 * loaded from XML, and that can also run as a chained animation sequence. Sequence steps are added
 * with AddStoryboardSequence, each with its own end-of-step action. BeginSequence starts step
 * zero, and each step's completion calls EndingAction, which starts the next step until the final
 * action set by AddFinalAction runs. The XML round trip carries the items and the current index,
 * while mSequenceIdx and all actions stay only in memory. The static Tester and BuildSample
 * methods build lists from item samples.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using NLog;

namespace SnakeLadders
{
    [Serializable]
    public class StoryBoardManagerList
    {
        /// <summary>
        /// Holds the type's full name, SnakeLadders.StoryBoardManagerList.
        /// </summary>
        public static String CLASS_NAME = typeof(StoryBoardManagerList).ToString();
        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// XmlSerializer writes and reads the items through this public property. The setter stores
        /// the given list itself, where Set builds copies.
        /// </summary>
        public List<StoryBoardManagerItem> TheListValue
        {
            get { return mTheList; }
            set { mTheList = value; }
        }
        /// <summary>
        /// Position of the running step in the sequence. It is separate from mCurIdx: BeginSequence
        /// sets it to zero, only EndingAction advances it, and Set, Reset and the XML round trip
        /// never touch it.
        /// </summary>
        private int mSequenceIdx;

        /// <summary>
        /// No range check. GetCurrentItem and Logit treat any value outside 0..Count-1, such as the
        /// -1 that Reset sets, as "no current item".
        /// </summary>
        public int CurIdxValue
        {
            get { return mCurIdx; }
            set { mCurIdx = value; }
        }

        /// <summary>
        /// Kept out of XML so that the items are serialized only once, through TheListValue.
        /// Out-of-range reads return null and out-of-range writes are ignored rather than throwing.
        /// </summary>
        [XmlIgnore]
        public StoryBoardManagerItem this[int index]
        {
            get
            {
                if ((index < 0) || (index >= mTheList.Count))
                {
                    return null;
                }
                return mTheList[index];
            }
            set
            {
                if ((index < 0) || (index >= mTheList.Count))
                {
                    return;
                }
                mTheList[index] = value;
            }
        }



        /// <summary>
        /// Every constructor fills this with a list, through Reset or Set. It becomes null only if
        /// TheListValue is assigned null.
        /// </summary>
        private List<StoryBoardManagerItem> mTheList;
        private int mCurIdx;
        /// <summary>
        /// Every end-of-step action in EndingAction receives this shared value, not the per-item
        /// argument given to AddStoryboardSequence.
        /// </summary>
        public object EndingArg { get; set; }
        private Action<object> mFinalAction;
        /// <summary>
        /// Created at declaration so that all three constructors start with it empty. Only
        /// AddStoryboardSequence grows it, so its entries line up by index with the sequence items.
        /// </summary>
        private List<Action<object>> mEndOfItemActions = new List<Action<object>>();

        // ============== Constructors ==================================

        public StoryBoardManagerList()
        {
            // Starts empty with mCurIdx at -1, so GetCurrentItem returns null until an index is
            // set. XmlSerializer also calls this constructor when it reads a list.
            Reset();
        }

        public StoryBoardManagerList(List<StoryBoardManagerItem> aTheList, int aCurIdx)
        {
            // Set builds a new item from each element, so the caller's list and items are not
            // shared.
            Set(aTheList, aCurIdx);
        }

        public StoryBoardManagerList(StoryBoardManagerList aItem)
        {
            // Copies only the items and the current index. The source's actions, EndingArg and
            // sequence position are not carried over.
            Set(aItem);
        }

        // ================== Public methods ===========================


        public void Reset()
        {
            mTheList = new List<StoryBoardManagerItem>();
            mCurIdx = -1;
        }

        /// <summary>
        /// Replaces the items and mCurIdx only. The actions, EndingArg and mSequenceIdx keep their
        /// values, so any sequence actions no longer line up with the new items.
        /// </summary>
        public void Set(List<StoryBoardManagerItem> aTheList, int aCurIdx)
        {
            mTheList = new List<StoryBoardManagerItem>();
            foreach (StoryBoardManagerItem aItem in aTheList)
            {
                mTheList.Add(new StoryBoardManagerItem(aItem));
            }
            mCurIdx = aCurIdx;
        }

        /// <summary>
        /// A null aFrom throws here. ReadFile depends on that throw to report an empty file as a
        /// failure.
        /// </summary>
        public void Set(StoryBoardManagerList aFrom)
        {
            mTheList = new List<StoryBoardManagerItem>();
            foreach (StoryBoardManagerItem aItem in aFrom.mTheList)
            {
                mTheList.Add(new StoryBoardManagerItem(aItem));
            }
            mCurIdx = aFrom.mCurIdx;
        }

        /// <summary>
        /// Stores a new item built from the argument, not the argument itself. No end action is
        /// added, so the item has no entry in mEndOfItemActions.
        /// </summary>
        public void AddItem(StoryBoardManagerItem item)
        {
            mTheList.Add(new StoryBoardManagerItem(item));
        }

        public Int32 GetCount()
        {
            return mTheList.Count;
        }

        /// <summary>
        /// Returns null at or past Count. Unlike the indexer, it checks only the upper bound.
        /// </summary>
        public StoryBoardManagerItem GetItem(Int32 idx)
        {
            if (idx >= mTheList.Count)
            {
                return null;
            }
            return mTheList[idx];
        }

        public bool RemoveAt(Int32 aIdx)
        {
            if ((aIdx < 0) || (aIdx >= mTheList.Count))
            {
                return false;
            }
            mTheList.RemoveAt(aIdx);
            return true;
        }

        /// <summary>
        /// A non-generic enumerator, enough for foreach over a StoryBoardManagerList.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            foreach (StoryBoardManagerItem aValue in mTheList)
            {
                yield return aValue;
            }
        }

        /// <summary>
        /// Returns the index of the first item whose name matches with string equality, or -1 if
        /// none does. With duplicate names, later matches are never found.
        /// </summary>
        public Int32 FindName(String aValue)
        {
            for (Int32 ii = 0; ii < mTheList.Count; ii++)
            {
                if (mTheList[ii].NameValue == aValue)
                {
                    return ii;
                }
            }
            return -1;
        }

        /// <summary>
        /// Same first-match search as FindName, but it returns the item itself or null.
        /// </summary>
        public StoryBoardManagerItem GetName(String aValue)
        {
            foreach (StoryBoardManagerItem item in mTheList)
            {
                if (item.NameValue == aValue)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Index of the first item with this order value, or -1. Items added by
        /// AddStoryboardSequence get their position as order, so for them the result equals the
        /// value.
        /// </summary>
        public Int32 FindOrder(Int32 aValue)
        {
            for (Int32 ii = 0; ii < mTheList.Count; ii++)
            {
                if (mTheList[ii].OrderValue == aValue)
                {
                    return ii;
                }
            }
            return -1;
        }

        public StoryBoardManagerItem GetOrder(Int32 aValue)
        {
            foreach (StoryBoardManagerItem item in mTheList)
            {
                if (item.OrderValue == aValue)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Null when mCurIdx is -1, as after Reset, or past the end.
        /// </summary>
        public StoryBoardManagerItem GetCurrentItem()
        {
            if ((mCurIdx < 0) || (mCurIdx >= mTheList.Count))
            {
                return null;
            }
            return mTheList[mCurIdx];
        }
        /// <summary>
        /// A null-safe wrapper around ToString for use in log lines.
        /// </summary>
        public static String ToStringP(StoryBoardManagerList aValue)
        {
            if (aValue == null)
            {
                return "null";
            }
            return aValue.ToString();
        }
        public override String ToString()
        {
            return "mTheList= "+ (mTheList == null ? "null" : "(Cnt="+ mTheList.Count+")")
                          + ", mCurIdx="+ mCurIdx;
        }

        public void Logit(LogLevel aLevel, String aIndent, String aHeader, IdLibrary.LogDocDepth aDepth)
        {
            String LogString = LogitDetailToString(aLevel, aIndent, aHeader, aDepth);
            logger.Log(aLevel, LogString);
        }

        /// <summary>
        /// Returns "" when the logger would drop aLevel, so callers can log the result without
        /// building text first. MINIMUM gives only the header line. Any other depth gives a header
        /// and one line per item, indented four spaces, at the next lower depth.
        /// </summary>
        public String LogitDetailToString(LogLevel aLevel, String aIndent, String aHeader, IdLibrary.LogDocDepth aDepth)
        {
            if (!IdLibrary.WithinLoggerLevel(logger, aLevel))
            {
                return "";
            }
            StringBuilder resultSb = new StringBuilder();

            if (aDepth == IdLibrary.LogDocDepth.MINIMUM)
            {
                resultSb.Append(aIndent+ aHeader+ " StoryBoardManagerList. CurIdx=" + mCurIdx + ", item count=" + mTheList.Count + ":");
                return resultSb.ToString();
            }
            resultSb.AppendLine();
            resultSb.AppendLine(aIndent+ aHeader+ " StoryBoardManagerList. CurIdx=" + mCurIdx + ", item count=" + mTheList.Count
                        + " (" + aDepth + "):");
            for (Int32 ii = 0; ii < mTheList.Count; ii++)
            {
                String resultString;
                // Depth steps down one level for the items: MAX stays MAX, FULL becomes MODERATE,
                // MODERATE becomes MINIMUM. For example, FULL with two items gives a header, then
                // lines [0]: and [1]: at MODERATE, then the end line. Any other depth writes
                // "unknown" for each item.
                switch (aDepth)
                {
                    case IdLibrary.LogDocDepth.MAX:
                        resultString = mTheList[ii].LogitDetailToString(aLevel, aIndent + "    ", "[" + ii + "]:", aDepth);
                        break;
                    case IdLibrary.LogDocDepth.FULL:
                        resultString = mTheList[ii].LogitDetailToString(aLevel, aIndent + "    ", "[" + ii + "]:", IdLibrary.LogDocDepth.MODERATE);
                        break;
                    case IdLibrary.LogDocDepth.MODERATE:
                        resultString = mTheList[ii].LogitDetailToString(aLevel, aIndent + "    ", "[" + ii + "]:", IdLibrary.LogDocDepth.MINIMUM);
                        break;

                    default:
                        resultString = "unknown";
                        break;
                }
                resultSb.AppendLine(resultString);
            }
            resultSb.Append(aIndent+ "    End of StoryBoardManagerList");
            return resultSb.ToString();
        }

        // ================== File IO section ==================================
        public String ToXML()
        {
            // Any serializer error is logged and thrown again, wrapped with the original as its
            // inner exception. WriteFile turns that into a false result.
            try
            {
                // Construct an instance of the XmlSerializer with the type
                // of object that is being serialized.
                XmlSerializer mySerializer = new XmlSerializer(typeof(StoryBoardManagerList));
                // To write to a string, create a StringWriter object.
                using (StringWriter myWriter = new IdLibrary.Utf8StringWriter())
                {
                    // The public read/write properties TheListValue, CurIdxValue and EndingArg go
                    // into the XML. Private fields, the actions and FinalActionArg do not.
                    mySerializer.Serialize(myWriter, this);
                    return myWriter.ToString();
                }
            }
            catch (Exception e)
            {
                logger.Error("ToXML: Exception '" + e + "'");
                throw new Exception("ToXML", e);
            }
        }

        /// <summary>
        /// Does not change this instance. It returns a new list, or null for null or empty input
        /// without parsing. ReadFile copies the result in with Set.
        /// </summary>
        public StoryBoardManagerList FromXML(String xml)
        {
            StoryBoardManagerList result = null;

            if ((xml != null) && (xml.Length > 0))
            {
                try
                {
                    // Construct an instance of the XmlSerializer with the type
                    // of object that is being deserialized.
                    XmlSerializer mySerializer = new XmlSerializer(typeof(StoryBoardManagerList));
                    // To read the string, create a StringReader.
                    using (StringReader myReader = new StringReader(xml))
                    {
                        // Call the Deserialize method and cast to the object type.
                        result = (StoryBoardManagerList)mySerializer.Deserialize(myReader);
                    }
                }
                catch (Exception e)
                {
                    logger.Error("FromXML: Got exception '" + e + "'");
                    throw new Exception("FromXML", e);
                }
            }

            return result;
        }

        /// <summary>
        /// Overwrites any existing file. Any failure, including one rethrown by ToXML, is logged at
        /// Info and returns false instead of throwing.
        /// </summary>
        public bool WriteFile(String fileName)
        {
            try
            {
                String xml = ToXML();
                StreamWriter sw = new StreamWriter(fileName);
                sw.Write(xml);
                sw.Close();

            }
            catch (Exception e)
            {
                logger.Info("WriteFile: Got exception '" + e + "'");
                return false;
            }
            return true;
        }

        /// <summary>
        /// On success, this list's items and mCurIdx are replaced with the file's. An empty file
        /// makes FromXML return null, and Set then throws, so the method returns false.
        /// </summary>
        public bool ReadFile(String fileName)
        {
            try
            {
                StreamReader sr = new StreamReader(fileName);
                String xml = sr.ReadToEnd();
                sr.Close();

                StoryBoardManagerList readList = FromXML(xml);
                Set(readList);
            }
            catch (Exception e)
            {
                logger.Info("ReadFile: Got exception '" + e + "'");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs three stages, and any failed check or exception returns false at once. First it
        /// builds list2 with one sample and clones it into aList, which gets two more samples for
        /// three items. Then it checks that FindName misses "unused" and finds item 0's name, and
        /// removes that match, leaving two items. Finally it writes aList to a file and reads it
        /// back into list2.
        /// </summary>
        public static bool Tester()
        {
            String xmlTestFileName = "testStoryBoardManager.xml";      // Any failure causes a return from this method.
            StoryBoardManagerList list2;
            StoryBoardManagerList aList;

            try
            {
                logger.Info("");
                list2 = new StoryBoardManagerList(new List<StoryBoardManagerItem>(), 2);
                StoryBoardManagerItem aListItem = StoryBoardManagerItem.BuildSample(1);
                list2.AddItem(aListItem);

                logger.Info("Tester:2: 1 item list string=[" + list2.ToString() + "]");

                // Clones through the copy constructor, so items added to aList afterwards do not
                // appear in list2.
                aList = new StoryBoardManagerList(list2);   // a clone operation

                StoryBoardManagerItem item2 = StoryBoardManagerItem.BuildSample(2);
                aList.AddItem(item2);

                StoryBoardManagerItem item3 = StoryBoardManagerItem.BuildSample(3);
                aList.AddItem(item3);

                aList.Logit(LogLevel.Info, "", "Tester:3: List2:", IdLibrary.LogDocDepth.MAX);
            }
            catch (Exception ex)
            {
                logger.Error("Tester: Build list section got ex: " + ex);
                return false;
            }

            try
            {
                aList.Logit(LogLevel.Info, "", "Tester:4: created list:", IdLibrary.LogDocDepth.MAX);

                Int32 idx = aList.FindName("unused");
                if (idx >= 0)
                {
                    logger.Info("Tester: FindName(unused) succeeded, returning false");
                    return false;
                }

                idx = aList.FindName(aList[0].NameValue);
                if (idx < 0)
                {
                    logger.Info("Tester:5: FindName(list2[0].NameValue) failed, returning false");
                    return false;
                }

                if (!aList.RemoveAt(idx))
                {
                    logger.Info("Tester:6: list2.RemoveAt(" + idx + ") failed, returning false");
                    return false;
                }

                aList.Logit(LogLevel.Info, "", "Tester: After remove, list2:", IdLibrary.LogDocDepth.MINIMUM);
            }
            catch (Exception ex)
            {
                logger.Error("Tester: Build list section got ex: " + ex);
                return false;
            }

            try
            {
                if (!aList.WriteFile(xmlTestFileName))
                {
                    logger.Info("Tester:7: list2 WriteFile(" + xmlTestFileName + ") failed, returning false");
                    return false;
                }

                // Reading replaces list2's single item and its index 2 with aList's two items and
                // its index -1.
                if (!list2.ReadFile(xmlTestFileName))
                {
                    logger.Info("Tester:8: ReadFile(" + xmlTestFileName + ") failed, returning false");
                    return false;
                }

                list2.Logit(LogLevel.Info, "", "Tester:9: Read " + xmlTestFileName + ":", IdLibrary.LogDocDepth.MAX);
            }
            catch (Exception ex)
            {
                logger.Error("Tester: Read/Write list section got ex: " + ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Always holds three items built from the same sample number. Numbers outside 1..3 use
        /// sample -1, so BuildSample(7) holds three BuildSample(-1) items. The current index is
        /// fixed at 1.
        /// </summary>
        public static StoryBoardManagerList BuildSample(int aValue)
        {
            StoryBoardManagerList retVal = new StoryBoardManagerList(new List<StoryBoardManagerItem>(), 1);  // CurIdx doesn't get changed
            StoryBoardManagerItem item;

            if ((aValue == 1) || (aValue == 2) || (aValue == 3))
            {
                item = StoryBoardManagerItem.BuildSample(aValue);
                retVal.AddItem(item);
                item = StoryBoardManagerItem.BuildSample(aValue);
                retVal.AddItem(item);
                item = StoryBoardManagerItem.BuildSample(aValue);
                retVal.AddItem(item);
            }
            else
            {
                item = StoryBoardManagerItem.BuildSample(-1);
                retVal.AddItem(item);
                item = StoryBoardManagerItem.BuildSample(-1);
                retVal.AddItem(item);
                item = StoryBoardManagerItem.BuildSample(-1);
                retVal.AddItem(item);
            }
            return retVal;
        }

        //
        // Loop thru list and update the samples
        //
        public bool UpdateSample()
        {
            logger.Trace("UpdateSample:1:");

            foreach (StoryBoardManagerItem aItem in mTheList)
            {
                if (!aItem.UpdateSample())
                {
                    return false;
                }
            }
            return true;
        }

        // =============== Sequence methods ===================================
        public void AddStoryboardSequence(Window aWindow, Image aShape, DoubleAnimation aDoubleAnimation, String aName, Object aEndingArg, Action<Object> aCallerAction, PropertyPath aProperty)
        {
            // The action is stored here, index-aligned with mTheList, and the item's completion runs
            // EndingAction, which calls it. The new item's order is its position, mTheList.Count.
            mEndOfItemActions.Add(aCallerAction);
            // The item's own completion callback discards its argument and calls EndingAction.
            // That means completion always advances the list's step and not whichever item
            // finished.
            StoryBoardManagerItem newItem = new StoryBoardManagerItem(aWindow, aShape, aDoubleAnimation, aName, StoryBoardManagerItem.StoryType.SEQUENCE, mTheList.Count, aEndingArg, aArg => EndingAction(), aProperty);
            mTheList.Add(newItem);
        }

        /// <summary>
        /// Completion handler for the running step: it stops the step, runs its action where it has
        /// one, then starts the next step or, after the last one, the final action. For three
        /// steps, the third call runs the final action and any later call returns early.
        /// </summary>
        public void EndingAction()
        {
            logger.Info("sbml.EndingAction: 1: mSequenceIdx=" + mSequenceIdx);
            if (mSequenceIdx >= mEndOfItemActions.Count)
            {
                logger.Info("sbml.EndingAction:2: return because past end of list");
                return;
            }
            // The running step is stopped before its action runs, so the action sees the
            // storyboard already stopped.
            mTheList[mSequenceIdx].StopStory();
            // A null action is skipped, but the step still advances.
            mEndOfItemActions[mSequenceIdx]?.Invoke(EndingArg);
            mSequenceIdx++;
            // For three steps, the calls with mSequenceIdx at 0 and 1 start steps 1 and 2. The
            // call at 2 moves it to 3 and runs the final action.
            if (mSequenceIdx < mTheList.Count)
            {
                logger.Info("sbml.EndingAction: BeginStory at Idx " + mSequenceIdx);
                mTheList[mSequenceIdx].BeginStory(false);
            }
            else
            {
                // FinalActionArg is passed, not EndingArg. With no final action set, the sequence
                // just ends.
                mFinalAction?.Invoke(FinalActionArg);
            }
        }

        /// <summary>
        /// Replaces any earlier final action and argument. It takes effect only if set before the
        /// last step completes.
        /// </summary>
        public void AddFinalAction(Object aEndArg, Action<Object> aFinalAction)
        {
            FinalActionArg = aEndArg;
            mFinalAction = aFinalAction;
        }

        /// <summary>
        /// Always starts at index 0 and sets mSequenceIdx back to it, so a sequence can run again
        /// after it has completed. An empty list throws.
        /// </summary>
        public void BeginSequence()
        {
            mSequenceIdx = 0;
            logger.Info("sbml.BeginSequence: BeginStory at Idx " + 0);
            mTheList[0].BeginStory(false);
        }

        /// <summary>
        /// Private, so it is not part of the XML. Only AddFinalAction sets it.
        /// </summary>
        private Object FinalActionArg { get; set; }
    }
}
