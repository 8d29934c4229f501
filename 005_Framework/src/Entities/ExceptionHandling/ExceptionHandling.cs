/*
 * Static entry points that route errors to one shared handler. Every method first creates a
 * BaseExceptionHandlerCore when DefaultInstance is null, then forwards to the matching
 * DoHandleException overload. Assigning a subclass to DefaultInstance before the first call
 * therefore sends every call, including logging, through that subclass.
 */
using Framework.Enums;
using Framework.Functions;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Net.NetworkInformation;
using System.Xml.Serialization;

#region System

namespace Framework.Entities.ExceptionHandling;

public class ExceptionHandling
{
    #region Fields

    /// <summary>
    /// Public and replaceable at any time. Nothing here resets it, and each call uses whatever
    /// instance it holds at that moment.
    /// </summary>
    public static BaseExceptionHandlerCore DefaultInstance;

    #endregion Fields

    #region Functions

    /// <summary>
    /// An empty errorMessage lets the handler show ex.Message. errorLogPath reaches WriteToLog as
    /// the folder path, but options are ShowErrorMessage only, so no log call is made.
    /// </summary>
    public static void HandleException(Exception ex, string errorLogPath, string errorMessage = "")
    {
        if (DefaultInstance == null)
        {
            DefaultInstance = new BaseExceptionHandlerCore();
        }

        DefaultInstance.DoHandleException(ex, errorMessage, errorLogPath);
    }

    public static void HandleError(string errorMessage)
    {
        if (DefaultInstance == null)
        {
            DefaultInstance = new BaseExceptionHandlerCore();
        }

        Exception ex = new(errorMessage);

        DefaultInstance.DoHandleException(ex);
    }

    public static void HandleError(string errorMessage, HandlingOptions options)
    {
        if (DefaultInstance == null)
        {
            DefaultInstance = new BaseExceptionHandlerCore();
        }

        Exception ex = new(errorMessage);

        DefaultInstance.DoHandleException(ex, options);
    }

    /// <summary>
    /// The only HandleError overload that takes a caption and a log path. Logging happens only when
    /// options include WriteToLog.
    /// </summary>
    public static void HandleError(string caption, string errorMessage, HandlingOptions options, string errorLogPath)
    {
        if (DefaultInstance == null)
        {
            DefaultInstance = new BaseExceptionHandlerCore();
        }

        Exception ex = new(errorMessage);

        DefaultInstance.DoHandleException(caption, ex, options, errorLogPath);
    }

    /// <summary>
    /// Without explicit options the exception is shown but not logged.
    /// </summary>
    public static void HandleException(Exception ex, HandlingOptions options = HandlingOptions.ShowErrorMessage)
    {
        if (DefaultInstance == null)
        {
            DefaultInstance = new BaseExceptionHandlerCore();
        }

        DefaultInstance.DoHandleException(ex, options);
    }

    public static void HandleException(string caption, Exception ex, HandlingOptions options)
    {
        if (DefaultInstance == null)
        {
            DefaultInstance = new BaseExceptionHandlerCore();
        }

        DefaultInstance.DoHandleException(caption, ex, options);
    }

    #endregion Functions
}

#endregion
