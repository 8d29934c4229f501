/*
 * Keeps boolean flags as one text file per name in GlobalVariables.SettingsPath; IO and access
 * errors are swallowed, so reads fall back to the default and writes are dropped.
 */
using Framework;
using System;
using System.IO;
using System.Text.Json;

namespace MelsaTor.Win.Helpers {
  public static class LocalSetting {
    public static bool GetBool(string name, bool defaultValue = false) {
      try {
        var file = FileOf(name);
        // Missing files and text that bool.TryParse rejects also yield defaultValue.
        return File.Exists(file) && bool.TryParse(File.ReadAllText(file).Trim(), out var value) ? value : defaultValue;
      }
      catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) { return defaultValue; }
    }
    public static void SetBool(string name, bool value) {
      try { File.WriteAllText(FileOf(name), value.ToString()); }
      catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) { }
    }
    private static string FileOf(string name) => Path.Combine(GlobalVariables.SettingsPath, name + ".txt");
  }
}
