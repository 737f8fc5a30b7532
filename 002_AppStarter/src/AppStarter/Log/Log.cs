/*
 * Appends timestamped entries to Update_log.txt, a path relative to the current working directory.
 */
using System;
using System.IO;

namespace AppStarter.Log
{
   public class Log
    {
       private static string sLogFile = "Update_log.txt";
       public static void LogDiffrent(string slog, DateTime dt)
       {
           StreamWriter sw;
           if (File.Exists(sLogFile))
               sw = File.AppendText(sLogFile);
           else
           {
               sw = File.CreateText(sLogFile);
           }           
           // Header line: the date and long time of dt, then the current short time.
           sw.WriteLine(dt.ToShortDateString() + " " + dt.ToLongTimeString() + " " + DateTime.Now.ToShortTimeString());
           sw.WriteLine(slog);
           sw.Close();
       }

      
    }
}
