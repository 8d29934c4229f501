/*
 * Holds one build log entry: its text and its BuildMessageType, both settable after construction.
 */
namespace Framework.External;

public class Message {
    public string Contents { get; set; }
    public BuildMessageType Type { get; set; }

	public Message() { }

    public Message(string contents, BuildMessageType type) {

        Contents = contents;
        Type = type;
    }
}
