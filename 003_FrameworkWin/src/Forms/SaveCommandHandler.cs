/*
 * Claims the report designer's save and save-as commands. It serializes the current report layout
 * to XML in memory, stores those bytes in the given binary record tagged with the type name, then
 * saves and commits through the record's session and marks the designer as saved.
 */
using DevExpress.XtraReports.UserDesigner;

using Framework.Entities.Binaries;
using Framework.XPO;

namespace Framework.Win.Forms;

public class SaveCommandHandler : ICommandHandler {
    XRDesignPanel  _panel;
    Binary         _binary;
    Type           _type;

    public SaveCommandHandler(XRDesignPanel panel, Binary binary, Type type) {
        _panel = panel;
        _binary = binary;
        _type = type;
    }
    public void HandleCommand(ReportCommand command, object[] args) => Save();

    public bool CanHandleCommand(ReportCommand command, ref bool useNextHandler) {
        // Any other command is passed on to the next handler.
        useNextHandler = command != ReportCommand.SaveFile && command != ReportCommand.SaveFileAs;
        return !useNextHandler;
    }
    private void Save() {
        MemoryStream stream = new MemoryStream();
        _panel.Report.SaveLayoutToXml(stream);
        stream.Seek(0, SeekOrigin.Begin);
        _binary.SetContent(stream.ToArray(), _type?.Name);
        _binary.Save();
        ((DBItemSession)_binary.Session).CommitChanges();
        _panel.ReportState = ReportState.Saved;
    }
}
