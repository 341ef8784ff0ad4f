using System.Collections.Generic;
using UnityEngine;

namespace OFrameWork
{
    public class UtilityFile
    {
        /// <summary>
        /// A comma-separated table asset under Resources as rows of cells; blank lines are skipped.
        /// Null when there is no such asset.
        /// </summary>
        public static List<List<string>> DecodeByTextAsset(string path)
        {
            TextAsset asset = Resources.Load<TextAsset>(path);
            if (asset == null)
            {
                return null;
            }
            List<List<string>> rows = new List<List<string>>();
            foreach (string line in asset.text.Split('\n'))
            {
                string row = line.Trim('\r');
                if (row.Trim().Length > 0)
                {
                    rows.Add(new List<string>(row.Split(',')));
                }
            }
            return rows;
        }
    }
}
