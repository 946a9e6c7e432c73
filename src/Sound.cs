using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Runtime.InteropServices;

namespace Mivavan
{
    /// <summary>
    /// Plays click sounds from WAV files embedded as manifest resources, passing the bytes to the
    /// Windows CE PlaySound from a pool thread.
    /// </summary>
    class Sound
    {
        [DllImport("CoreDll.DLL", EntryPoint = "PlaySound", SetLastError = true)]
        static extern int WCE_PlaySound(string szSound, IntPtr hMod, int flags);

        [DllImport("CoreDll.DLL", EntryPoint = "PlaySound", SetLastError = true)]
        static extern int WCE_PlaySoundBytes(byte[] szSound, IntPtr hMod, int flags);

        private enum Flags
        {
            SND_SYNC = 0x0000,
            SND_ASYNC = 0x0001,
            SND_NODEFAULT = 0x0002,
            SND_MEMORY = 0x0004,
            SND_LOOP = 0x0008,
            SND_NOSTOP = 0x0010,
            SND_NOWAIT = 0x00002000,
            SND_ALIAS = 0x00010000,
            SND_ALIAS_ID = 0x00110000,
            SND_FILENAME = 0x00020000,
            SND_RESOURCE = 0x00040004,
        }
        string m_fileName;

        public Sound() {}

        public Sound(string fileName) { m_fileName = fileName; }

        /// <summary>
        /// Returns at once. The resource name is in the form "Namespace.file.wav" and is read later
        /// by ThreadProc.
        /// </summary>
        public static void Play(string name)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadProc), name);
        }

        static private void ThreadProc(Object stateInfo)
        {
            int length;
            byte[] wavBytes;
            // GetManifestResourceStream returns null for an unknown resource name, and the next
            // line would then throw on the pool thread.
            System.IO.Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream((string)stateInfo);

            length = (int)stream.Length;
            wavBytes = new byte[length];

            stream.Read(wavBytes, 0, length);

            IntPtr hModule = IntPtr.Zero;
            // SND_MEMORY makes PlaySound treat the byte array as the WAV image itself rather than
            // as a file name. SND_SYNC keeps the array pinned until the sound ends; this pool
            // thread waits for it, not the caller.
            WCE_PlaySoundBytes(wavBytes, hModule, (int)Flags.SND_SYNC | (int)Flags.SND_MEMORY);
        }
    }

}
