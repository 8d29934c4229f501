/*
 * Zips one file into a new archive at the destination path, stored under its bare file name with
 * the current time and an optional password.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace Framework.External;

public static class SharpZipLibHelper
{
    public static void CompressFile(System.String sourceFilePath, System.String destinationFilePath, System.Int32 compressionLevel = 9, System.String password = "")
    {
        using ZipOutputStream output = new ZipOutputStream(System.IO.File.Create(destinationFilePath));
        // Level 0 stores the data without compression and 9 compresses the most; the default is 9.
        output.SetLevel(compressionLevel);
        if (!System.String.IsNullOrEmpty(password))
            output.Password = password;

        System.Byte[] buffer = new System.Byte[4096];
        ZipEntry entry = new ZipEntry(System.IO.Path.GetFileName(sourceFilePath));
        entry.DateTime = System.DateTime.Now;
        output.PutNextEntry(entry);

        using (System.IO.FileStream input = System.IO.File.OpenRead(sourceFilePath))
        {
            System.Int32 bytesRead;
            do
            {
                // The last Read returns 0, so the final Write writes nothing and the loop then
                // ends.
                bytesRead = input.Read(buffer, 0, buffer.Length);
                output.Write(buffer, 0, bytesRead);
            } while (bytesRead > 0);
        }
        // Finish completes the archive before Close releases the underlying file.
        output.Finish();
        output.Close();
    }
}
