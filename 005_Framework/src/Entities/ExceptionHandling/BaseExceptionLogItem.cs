/*
 * Carries the fields of one logged exception: application, exception, machine, operating system
 * and network adapters. It serializes to XML under an Exception root. Every fill and format hook
 * is virtual and returns an empty, zero or current-time result here, so a subclass supplies real
 * data by overriding FillData, the Fill helpers, ToLogText and GetFilePath. SaveToTextFile is the
 * one method with fixed behavior: it makes sure the target path exists, asks ToLogText for the
 * text and appends it to the file.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.IO;
using System.Reflection;
using Framework.Functions;
using Framework.Enums;
using Newtonsoft.Json;
using System.Xml.Serialization;
using System.Collections.Concurrent;

namespace Framework.Entities.ExceptionHandling;
#region System

[XmlRoot("Exception")]
public class BaseExceptionLogItem
{
    #region Constructors

    public BaseExceptionLogItem()
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Excluded from XML, so a deserialized item gets a freshly generated Guid rather than the
    /// saved one.
    /// </summary>
    [XmlIgnore]
    public Guid ExceptionIdentifier { get; set; } = Guid.NewGuid();

    public DateTime ApplicationStartDate { get; set; } = new DateTime(1900, 1, 1);

    public string ApplicationName { get; set; } = "";

    public string ApplicationBuildNumber { get; set; } = "";

    public DateTime ApplicationBuildDate { get; set; } = new DateTime(1900, 1, 1);

    public string ApplicationRunningTime { get; set; } = "";

    public DateTime ExceptionDate { get; set; } = new DateTime(1900, 1, 1);

    public string ExceptionModuleName { get; set; } = "";

    public string ExceptionType { get; set; } = "";

    /// <summary>
    /// Unlike the other strings it has no initializer, so it stays null until set.
    /// </summary>
    public string ExceptionOuterMessage { get; set; }

    public string ExceptionMessage { get; set; } = "";

    public string ExceptionCallStack { get; set; } = "";

    public string ExceptionMethod { get; set; } = "";

    public string ExceptionClass { get; set; } = "";

    public string ComputerName { get; set; } = "";

    public string ComputerUpTime { get; set; } = "";

    public decimal ComputerTotalMemory { get; set; }

    public decimal ComputerFreeMemory { get; set; }

    public decimal ComputerTotalDisk { get; set; }

    public decimal ComputerFreeDisk { get; set; }

    public string ComputerProcessor { get; set; } = "";

    public string OsType { get; set; } = "";

    public string OsBuildNumber { get; set; } = "";

    public string OsLanguage { get; set; } = "";

    public string OsCharset { get; set; } = "";

    /// <summary>
    /// Starts empty. Nothing in this class adds entries to it.
    /// </summary>
    public List<NetworkInfo> NetworkInfo { get; set; } = [];

    #endregion Properties

    #region Functions

    protected virtual void FillDriveInfo()
    {
    }

    protected virtual void FillProcessorInfo()
    {
    }

    protected virtual NetworkInfo GetNetworkInfo(NetworkInterface adapter)
    {
        NetworkInfo networkInfo = new();

        return networkInfo;
    }

    protected virtual void FillNetworkInfo()
    {
    }

    protected virtual string TimeSpanToString(TimeSpan span)
    {
        string timeSpan = string.Empty;

        return timeSpan;
    }

    /// <summary>
    /// Get the build date of the assembly
    /// </summary>
    /// <param name="assembly">Assembly with informations</param>
    /// <returns>Build date</returns>
    public virtual DateTime GetBuildDate(Assembly assembly)
    {
        // Ignores the assembly and returns the current time, so a real build date only appears
        // when a subclass overrides this method.
        return DateTime.Now;
    }

    protected virtual void FillTargetSiteInfo(Exception ex)
    {
    }

    /// <summary>
    /// Returns zero uptime here, just as TimeSpanToString returns an empty string.
    /// </summary>
    protected virtual TimeSpan GetSystemUpTime()
    {
        TimeSpan uptime = new(0, 0, 0, 0);

        return uptime;
    }

    public virtual void FillData(Exception ex)
    {
    }

    public virtual string GetFilePath(string targetFolder)
    {
        return string.Empty;
    }

    public virtual string ToLogText()
    {
        return string.Empty;
    }

    /// <summary>
    /// Appends and never overwrites: the StreamWriter opens with append set to true and creates the
    /// file when it is missing. The path check runs before ToLogText, so the folder can be created
    /// even when nothing is written afterwards.
    /// </summary>
    public void SaveToTextFile(string filename)
    {
        FileSystemFunctions.CheckCreateFilePath(filename);

        string errorMessage = ToLogText();

        // An empty log text writes nothing. With the base ToLogText, that is the result of every
        // call.
        if (string.IsNullOrEmpty(errorMessage))
        {
            return;
        }

        using (StreamWriter s = new(filename, true))
        {
            try
            {
                s.WriteLine(errorMessage);
            }
            finally
            {
                s.Close();
            }
        }
    }

    #endregion Functions
}

#endregion
