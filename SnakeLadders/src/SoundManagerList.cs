using System;
using System.Collections.Generic;
using System.Media;

namespace SnakeLadders
{
    /// <summary>
    /// Sounds loaded from WAV files and played by name.
    /// </summary>
    public class SoundManagerList
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        private Dictionary<string, SoundPlayer> mPlayers = new Dictionary<string, SoundPlayer>();

        /// <summary>
        /// Loads the file under aName. Returns false with the error text where it can't.
        /// </summary>
        public bool AddSoundPlayer(string aName, string aPath, out string aErrMsg)
        {
            aErrMsg = null;
            try
            {
                SoundPlayer player = new SoundPlayer(aPath);
                player.Load();
                mPlayers[aName] = player;
            }
            catch (Exception ex)
            {
                aErrMsg = ex.Message;
                logger.Error("AddSoundPlayer: '" + aPath + "' got ex: " + ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Plays the named sound without waiting for it; a name that wasn't loaded plays nothing.
        /// </summary>
        public void Play(string aName)
        {
            SoundPlayer player;
            if (mPlayers.TryGetValue(aName, out player))
            {
                player.Play();
            }
            else
            {
                logger.Error("Play: no sound '" + aName + "'");
            }
        }
    }
}
