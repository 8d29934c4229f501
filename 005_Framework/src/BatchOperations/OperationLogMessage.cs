/*
 * Holds one log entry (level, text, source position and optional exception details) and builds
 * display text from whichever of these is filled. Constructors accept plain text, an exception, or
 * a DacFx DacMessage. The exception constructors copy the exception's full message and stack trace
 * into string properties at once. OperationLogMessageCollection wraps a List and round-trips
 * itself through XmlSerializer. The live Exception is excluded from that XML, so after
 * deserialization only the ExceptionMessage and StackTrace strings remain, and GetMessage can fall
 * back to them.
 */
namespace Framework.BatchOperations;

using Framework.Enums;
using Microsoft.SqlServer.Dac;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

public class OperationLogMessage
{
    public NotificationType LogLevel { get; set; }

    public string Message { get; set; }

    /// <summary>
    /// Read-only caption taken from the enum value, so it follows LogLevel and needs no storage.
    /// </summary>
    public string LogLevelDescription => LogLevel.GetEnumItemCaption();

    public string SourcePosition { get; set; }

    /// <summary>
    /// Kept out of XML because an Exception object cannot be serialized; only the exception
    /// constructors set it.
    /// </summary>
    [XmlIgnore]
    public Exception Exception { get; private set; }

    public string ExceptionMessage
    {
        get; set;
    }

    public string StackTrace
    {
        get; set;
    }

    public string ExtraInformation { get; set; }

    public OperationLogMessage()
    {
    }

    public OperationLogMessage(NotificationType logLevel, string message) : this(logLevel, message, null)
    {
    }

    public OperationLogMessage(NotificationType logLevel, string message, string sourcePosition)
    {
        LogLevel = logLevel;
        Message = message;
        SourcePosition = sourcePosition;
    }

    /// <summary>
    /// SourcePosition and Exception must be assigned before the two Get calls, because both read
    /// them to build the prefixed strings they return.
    /// </summary>
    public OperationLogMessage(NotificationType logLevel, Exception ex, string sourcePosition)
    {
        LogLevel = logLevel;
        SourcePosition = sourcePosition;

        Exception = ex;
        ExceptionMessage = GetExceptionFullMessage();
        StackTrace = GetExceptionStackTrace();
    }

    public OperationLogMessage(NotificationType logLevel, Exception ex)
        : this(logLevel, ex, null)
    {
    }

    /// <summary>
    /// Maps the DacFx message type onto this app's levels. Any other type leaves LogLevel at its
    /// default value.
    /// </summary>
    public OperationLogMessage(DacMessage dacMessage) : this()
    {
        switch (dacMessage.MessageType)
        {
            case DacMessageType.Error:
                LogLevel = NotificationType.Error;
                break;
            case DacMessageType.Message:
                LogLevel = NotificationType.Information;
                break;
            case DacMessageType.Warning:
                LogLevel = NotificationType.Warning;
                break;
        }

        Message = dacMessage.Message;
    }

    /// <summary>
    /// Same as the text constructor, plus extra details set through an object initializer.
    /// </summary>
    public static OperationLogMessage CreateWithExtraInformation(NotificationType logLevel, string message,
        string extraInfo)
    {
        return new OperationLogMessage(logLevel, message)
        {
            ExtraInformation = extraInfo
        };
    }

    public string GetMessage()
    {
        // Replaces a null Message with an empty string on the object itself, so the string calls
        // below never receive null.
        if (String.IsNullOrEmpty(Message))
            Message = String.Empty;

        var result = Message;
        // A non-empty Message is returned as is, with no source prefix. Otherwise the text comes
        // from the live Exception, then from a stored ExceptionMessage (the case after XML
        // deserialization), and each is prefixed with SourcePosition and a space when one is set.
        if (String.IsNullOrEmpty(result))
        {
            if (Exception != null)
                result = String.IsNullOrWhiteSpace(SourcePosition)
                    ? Exception.Message
                    : SourcePosition + " " + Exception.Message;
            else if (!String.IsNullOrEmpty(ExceptionMessage))
                result = String.IsNullOrWhiteSpace(SourcePosition)
                    ? ExceptionMessage
                    : SourcePosition + " " + ExceptionMessage;
            else
                result = String.IsNullOrWhiteSpace(SourcePosition) ? Message : SourcePosition + " " + Message;
        }

        // Strips surrounding whitespace and line breaks. For example, with an empty Message, no
        // exception and SourcePosition "Step1", the text "Step1 " becomes "Step1".
        result = result.Trim().TrimStart(Environment.NewLine.ToArray()).TrimEnd(Environment.NewLine.ToArray());
        return result;
    }

    public string GetExceptionStackTrace()
    {
        string result = String.Empty;
        // Returns an empty string when there is no live exception, which is the case after
        // deserialization.
        if (Exception != null)
            result = String.IsNullOrWhiteSpace(SourcePosition)
                ? Exception.StackTrace
                : SourcePosition + " " + Exception.StackTrace;
        return result;
    }

    public string GetExceptionFullMessage()
    {
        string result = String.Empty;
        if (Exception != null)
        {
            // Layout example: SourcePosition "Import" and message "Failed" give "Import Failed", a
            // new line, "Error", another new line, then the exception's ToString text, which
            // includes inner exceptions and the stack.
            result = String.IsNullOrWhiteSpace(SourcePosition)
                ? Exception.Message
                : SourcePosition + " " + Exception.Message;
            result += Environment.NewLine;
            result += "Error";
            result += Environment.NewLine;
            result += Exception.ToString();
        }
        return result;
    }
}

/// <summary>
/// Hand-written IList wrapper that forwards every member to a private List, so XmlSerializer treats
/// the type as a collection and writes each item as an element.
/// </summary>
public class OperationLogMessageCollection : IList<OperationLogMessage>
{
    private readonly List<OperationLogMessage> _list = new();

    public void AddRange(IEnumerable<OperationLogMessage> collection)
    {
        _list.AddRange(collection);
    }

    public string SerializeXml()
    {
        using var writer = new StringWriter();
        // Uses the runtime type, so a derived collection is written under its own type.
        var serializer = new XmlSerializer(this.GetType());
        serializer.Serialize(writer, this);
        return writer.ToString();
    }

    public static OperationLogMessageCollection DeserializeXml(string xml)
    {
        var serializer = new XmlSerializer(typeof(OperationLogMessageCollection));
        using TextReader reader = new StringReader(xml);
        // Rebuilds messages through the parameterless constructor and public setters. Exception
        // stays null, so the text fallbacks rely on ExceptionMessage.
        return (OperationLogMessageCollection)serializer.Deserialize(reader);
    }

    public OperationLogMessage this[int index] { get => ((IList<OperationLogMessage>)_list)[index]; set => ((IList<OperationLogMessage>)_list)[index] = value; }

    public int Count => ((ICollection<OperationLogMessage>)_list).Count;

    public bool IsReadOnly => ((ICollection<OperationLogMessage>)_list).IsReadOnly;

    public void Add(OperationLogMessage item)
    {
        ((ICollection<OperationLogMessage>)_list).Add(item);
    }

    public void Clear()
    {
        ((ICollection<OperationLogMessage>)_list).Clear();
    }

    public bool Contains(OperationLogMessage item)
    {
        return ((ICollection<OperationLogMessage>)_list).Contains(item);
    }

    public void CopyTo(OperationLogMessage[] array, int arrayIndex)
    {
        ((ICollection<OperationLogMessage>)_list).CopyTo(array, arrayIndex);
    }

    public IEnumerator<OperationLogMessage> GetEnumerator()
    {
        return ((IEnumerable<OperationLogMessage>)_list).GetEnumerator();
    }

    public int IndexOf(OperationLogMessage item)
    {
        return ((IList<OperationLogMessage>)_list).IndexOf(item);
    }

    public void Insert(int index, OperationLogMessage item)
    {
        ((IList<OperationLogMessage>)_list).Insert(index, item);
    }

    public bool Remove(OperationLogMessage item)
    {
        return ((ICollection<OperationLogMessage>)_list).Remove(item);
    }

    public void RemoveAt(int index)
    {
        ((IList<OperationLogMessage>)_list).RemoveAt(index);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return ((System.Collections.IEnumerable)_list).GetEnumerator();
    }
}
