/*
 * Reads disk drives through WMI and keeps the trimmed serial numbers of up to four disks whose
 * interface type is neither USB nor empty and whose serial is not blank. Each kept serial is
 * salted and hashed with MD5, and each empty slot hashes the previous slot's hash. The four hashes
 * and the count of real disks are joined and written to a fixed temp file.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace harddiskid
{
    class Program
    {
        static void Main(string[] args)
        {
            //Search for all drives
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_DiskDrive");
            string[] serials = new string[4];
            int j = 0;
            foreach (ManagementObject drive in searcher.Get())
            {
                if (Convert.ToString(drive["InterfaceType"]) != "USB" && Convert.ToString(drive["InterfaceType"]) != "" && Convert.ToString(drive["SerialNumber"]).Trim() != "")
                {
                    
                    // Slots fill from index 0 with no gaps, because j only advances on accepted
                    // disks; after slot 3 is stored the loop stops.
                    serials[j] = Convert.ToString(drive["SerialNumber"]).Trim();
                    if (j == 3)
                    {
                        break;
                    }
                    j++;
                }
            }
            // When no disk qualifies, nothing is written.
            if (serials[0] == null)
            {

            }
            else
            {
                string[] hashes = new string[4];
                int diskCount = 0;
                for (int k = 0; k < serials.Length; k++)
                {
                    if (serials[k] != null)
                    {
                        hashes[k] = MD5("-top" + serials[k] + "render-");
                        diskCount = diskCount + 1;
                    }
                    else
                    {
                        // Here k is at least 1, because slot 0 is always filled. For example, two
                        // disks make slots 2 and 3 chained hashes, and the identifier ends with
                        // "2".
                        hashes[k] = MD5("-top" + hashes[k-1] + "render-");
                    }
                }
                string hwid = hashes[0] + hashes[1] + hashes[2] + hashes[3] + diskCount;
                string tempFilePath = @"c:\windows\temp\id1.txt";
                File.WriteAllText(tempFilePath, hwid);
                System.Environment.Exit(0);
            }
        }
        public static string MD5(string input)
        {
            StringBuilder sb = new StringBuilder();
            MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();
            byte[] data = md5Hasher.ComputeHash(new UTF8Encoding().GetBytes(input));
            // Sixteen hash bytes become 32 hex characters.
            for(int i = 0; i < data.Length; i++){
                sb.Append(data[i].ToString("x2"));
            }
            return sb.ToString().ToLower();
        }
    }
}
