/*
 * Keeps a list of named device configurations, read from a text file of "name,path" lines,
 * together with the index of the one currently chosen. RestoreConfiguration must run first: it
 * sets the list file name, restores the index and fills the list, which the other methods rely on.
 * The setters of ConfigInfoFilename and CurrentConfigIndex also pass each new value to Save.Write.
 * AddDeviceConfig appends to both the list and the file and selects the new entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Gazelle
{
    /// <summary>
    /// One list entry: Name is what GetDeviceConfigList hands out, Path is what
    /// GetCurrentConfigFilename returns.
    /// </summary>
    public class NamePath
    {
        public string Name = "";
        public string Path = "";
        public void NameFile()
        {
        }
    }

    public static class Configuration
    {
        public static string Title = "";
        public static string Date = "";
        public static string Time = "";

        /// <summary>
        /// -1 means nothing is selected, and GetCurrentConfigFilename then gives an empty string.
        /// </summary>
        static int _CurrentConfigIndex = -1;
        public static int CurrentConfigIndex
        {
            get
            {
                return _CurrentConfigIndex;
            }
            set
            {
                _CurrentConfigIndex = value;
                //save new value for next restart of program
                Save.Write("CurrentConfigIndex", _CurrentConfigIndex);
            }
        }
        
        static string _ConfigInfoFilename = "";
        public static string ConfigInfoFilename
        {
            get
            {
                return _ConfigInfoFilename;
            }
            set
            {
                _ConfigInfoFilename = value;
                //save new value for next restart of program
                Save.Write("ConfigInfoFilename", _ConfigInfoFilename);
            }
        }
        
        /// <summary>
        /// An entry's position here is its index, in the same order as the lines of the list file.
        /// </summary>
        static List<NamePath> DeviceConfigList = new List<NamePath>();
        
        public static void RestoreConfiguration()
        {
            //restore config info file name
            _ConfigInfoFilename = Restore.Read("ConfigInfoFilename", "");
            // An empty stored name or a file that no longer exists both fall back to config.gaz in
            // the working directory, assigned through the property so it is stored too.
            if ((_ConfigInfoFilename.Length == 0) || (!File.Exists(_ConfigInfoFilename)))
            {
                //use default 
                string path = Directory.GetCurrentDirectory();
                string filename = path + "\\config.gaz";
                ConfigInfoFilename = filename;
                //create file, keeping the entries of one that is already there
                using (File.Open(filename, FileMode.OpenOrCreate))
                { }
            }

            //restore Current Config Index
            CurrentConfigIndex = Restore.Read("CurrentConfigIndex",-1);

            //load config info from file
            LoadDeviceConfigList();
            
            return;
        }

        static void LoadDeviceConfigList()
        {
            string line = "";
            using (StreamReader sr = new StreamReader(_ConfigInfoFilename))
            {
                int pos=0;
                NamePath np=null;
                DeviceConfigList.Clear();
                while (!sr.EndOfStream)
                {
                    line = sr.ReadLine();
                    pos = line.IndexOf(",");
                    // Reading stops at the first line without a comma, so any lines after it are
                    // not loaded.
                    if(pos < 0)
                        break; 
                    np = new NamePath();
                    // The line is split at its first comma: "Scope A,C:\cfg\a.txt" gives Name
                    // "Scope A" and Path "C:\cfg\a.txt".
                    np.Name = line.Substring(0, pos);
                    np.Path = line.Substring(pos + 1);
                    DeviceConfigList.Add(np);
                }
            }
        }

        public static void AddDeviceConfig(string name, string path)
        {
            NamePath np = new NamePath();
            np.Name = name;
            np.Path = path;
            DeviceConfigList.Add(np);
            // Opened in append mode, so entries already in the file are kept.
            using (StreamWriter sw = new StreamWriter(_ConfigInfoFilename,true))
            {
                string line = name+","+path;
                sw.WriteLine(line);
            }
            // The new entry is last, so with three entries the index becomes 2.
            CurrentConfigIndex = DeviceConfigList.Count-1;
        }

        public static void SetCurrentConfig(int index)
        {
            CurrentConfigIndex = index;
        }
        
        public static string GetCurrentConfigFilename()
        {
            string fname = "";
            if (CurrentConfigIndex >= 0 && CurrentConfigIndex < DeviceConfigList.Count)
            {
                fname = DeviceConfigList[CurrentConfigIndex].Path;
            }
            return fname;
        }

        /// <summary>
        /// The returned count equals the array length, and each name's position is the index to
        /// pass to SetCurrentConfig.
        /// </summary>
        public static int GetDeviceConfigList(out string[] cfgs)
        {
            int count = DeviceConfigList.Count;
            cfgs = new string[count];
            for (int i = 0; i < count; i++)
            {
                cfgs[i] = DeviceConfigList[i].Name;
            }

            return count;
        }
    }
}
