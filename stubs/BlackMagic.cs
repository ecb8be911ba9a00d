// Stand-in for the BlackMagic memory library, which needs Windows: reads and writes another
// process's memory through /proc/<id>/mem.
using System;
using System.Diagnostics;
using System.IO;

namespace Magic
{
    public static class SProcess
    {
        public static int GetProcessFromProcessName(string sName)
        {
            Process[] processes = Process.GetProcessesByName(sName);
            return processes.Length > 0 ? processes[0].Id : -1;
        }
    }

    public class BlackMagic
    {
        int g_iProcessId;

        public ProcessModule MainModule { get; private set; }

        public bool OpenProcessAndThread(int iProcessId)
        {
            if (iProcessId == -1)
            {
                return false;
            }

            Open(iProcessId, 0).Dispose();
            g_iProcessId = iProcessId;
            MainModule = Process.GetProcessById(iProcessId).MainModule;
            return true;
        }

        public uint ReadUInt(uint uAddress)
        {
            byte[] bytes = new byte[4];

            using (FileStream memory = Open(g_iProcessId, uAddress))
            {
                if (memory.Read(bytes, 0, 4) != 4)
                {
                    throw new IOException("Cannot read 0x" + uAddress.ToString("X"));
                }
            }
            return BitConverter.ToUInt32(bytes, 0);
        }

        public void WriteUInt(uint uAddress, uint uValue)
        {
            using (FileStream memory = Open(g_iProcessId, uAddress))
            {
                memory.Write(BitConverter.GetBytes(uValue), 0, 4);
            }
        }

        static FileStream Open(int iProcessId, uint uAddress)
        {
            FileStream memory = new FileStream("/proc/" + iProcessId + "/mem", FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            memory.Position = uAddress;
            return memory;
        }
    }
}
