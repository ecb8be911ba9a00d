/*
 * Reads 32-bit values from another running process by following pointer chains that start at its
 * main module's base address, and can write two of them. Main builds one MemoryValues for the
 * process named re0hd, whose constructor attaches and stores the base address that every later
 * read and write depends on. If attaching fails or there is no main module, the program exits.
 * Optional command-line numbers are written first, then all five values are read and shown
 * together.
 */
using System;
using System.Windows.Forms;
using Magic;

namespace Resident_Evil_0___Health_viewer
{
    public class MemoryValues
    {
        /// <summary>
        /// Returned by getters when a read throws; a stored value of 999 cannot be told apart from
        /// a failure.
        /// </summary>
        public const uint UNDEFINED = 999;

        BlackMagic g_Game;
        uint g_uBaseAddress;
        /// <summary>
        /// Within this class it is only set to true by the constructor and read or replaced through
        /// IsReset.
        /// </summary>
        bool g_bIsReset;

        public MemoryValues(string sGameName)
        {
            g_Game = new BlackMagic();

            try
            {
                // Any exception while attaching is reported as a permissions problem, and the
                // program exits with code 1.
                g_Game.OpenProcessAndThread(SProcess.GetProcessFromProcessName(sGameName));
            }
            catch
            {
                MessageBox.Show("Run the program as an administrator.");
                Environment.Exit(1);
            }

            if (g_Game.MainModule == null)
            {
                MessageBox.Show("Please, Launch the game.");
                Environment.Exit(1);
            }

            // The base is kept as a uint, so every address below is computed in 32 bits and wraps
            // on overflow rather than throwing.
            g_uBaseAddress = (uint)g_Game.MainModule.BaseAddress;
            g_bIsReset = true;
        }

        public bool IsReset { get { return g_bIsReset; } set { g_bIsReset = value; } }
        public uint RoomIDCur()
        {
            uint[] Room = new uint[2];

            Room[0] = 0x9CE070;
            Room[1] = 0x1FD4;

            try
            {
                // Two-level lookup: read a pointer at base+0x9CE070, then read the value at that
                // pointer+0x1FD4. With base 0x400000, the pointer comes from 0xDCE070, and if it
                // holds 0x1000000 the result comes from 0x1001FD4.
                return g_Game.ReadUInt(g_Game.ReadUInt(g_uBaseAddress + Room[0]) + Room[1]);
            }
            catch
            {
                return UNDEFINED;
            }
        }
        public uint RoomIDNext()
        {
            uint[] Room = new uint[2];

            Room[0] = 0x9CDEB8;
            Room[1] = 0x20;

            try
            {
                return g_Game.ReadUInt(g_Game.ReadUInt(g_uBaseAddress + Room[0]) + Room[1]);
            }
            catch
            {
                return UNDEFINED;
            }
        }

        public uint LanguageValue
        {
            get
            {
                uint[] Menu = new uint[2];

                Menu[0] = 0xA2FAA4;
                Menu[1] = 0x28;

                try
                {
                    return g_Game.ReadUInt(g_Game.ReadUInt(g_uBaseAddress + Menu[0]) + Menu[1]);
                }
                catch
                {
                    return UNDEFINED;
                }
            }
            set
            {
                uint[] Menu = new uint[2];

                Menu[0] = 0xA2FAA4;
                Menu[1] = 0x28;

                try
                {
                    // Resolves the same pointer as the getter, then writes at that address. Any
                    // failure is treated as the game having closed and ends the program.
                    g_Game.WriteUInt(g_Game.ReadUInt(g_uBaseAddress + Menu[0]) + Menu[1], value);
                }
                catch
                {
                    MessageBox.Show("The game has been closed.");
                    Environment.Exit(1);
                }
            }
        }
        public uint LanguageCrash
        {
            get
            {
                uint[] Id = new uint[2];

                Id[0] = 0x9CE06C;
                Id[1] = 0x40;

                try
                {
                    return g_Game.ReadUInt(g_Game.ReadUInt(g_uBaseAddress + Id[0]) + Id[1]);
                }
                catch
                {
                    return UNDEFINED;
                }
            }
            set
            {
                uint[] Id = new uint[2];

                Id[0] = 0x9CE06C;
                Id[1] = 0x40;

                try
                {
                    g_Game.WriteUInt(g_Game.ReadUInt(g_uBaseAddress + Id[0]) + Id[1], value);
                }
                catch
                {
                    MessageBox.Show("The game has been closed.");
                    Environment.Exit(1);
                }
            }
        }

        public uint MenuID
        {
            get
            {
                uint[] Menu = new uint[6];

                Menu[0] = 0xA31688;
                Menu[1] = 0x68;
                Menu[2] = 0x44;
                Menu[3] = 0x6D0;
                Menu[4] = 0x77C;
                Menu[5] = 0x4BC;

                try
                {
                    // Each read result plus the next offset becomes the next address, six reads in
                    // all. Unlike the other getters, a failure here exits instead of returning
                    // UNDEFINED.
                    return g_Game.ReadUInt(g_Game.ReadUInt(g_Game.ReadUInt(g_Game.ReadUInt(g_Game.ReadUInt(g_Game.ReadUInt(g_uBaseAddress + Menu[0]) + Menu[1]) + Menu[2]) + Menu[3]) + Menu[4]) + Menu[5]);
                }
                catch
                {
                    MessageBox.Show("The game has been closed.");
                    Environment.Exit(1);
                    // Environment.Exit does not return, but the compiler still requires a value on
                    // this path.
                    return UNDEFINED;
                }
            }
        }
    }

    public class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            MemoryValues Values = new MemoryValues("re0hd");

            if (args.Length > 0)
            {
                // uint.Parse throws on non-numeric or negative text, and nothing catches it here,
                // so a bad argument ends the program before anything is shown.
                Values.LanguageValue = uint.Parse(args[0]);
            }
            if (args.Length > 1)
            {
                Values.LanguageCrash = uint.Parse(args[1]);
            }

            // Each getter reads memory again at this point, so values written above appear here if
            // the writes succeeded.
            MessageBox.Show("Room: " + Values.RoomIDCur() + "\nNext room: " + Values.RoomIDNext() + "\nMenu: " + Values.MenuID + "\nLanguage: " + Values.LanguageValue + "\nLanguage crash: " + Values.LanguageCrash);
        }
    }
}
