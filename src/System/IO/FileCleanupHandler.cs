using System;
using System.Threading.Tasks;

namespace System.IO
{
  public static class FileCleanupHandler
  {
    public static async Task DeleteWhenAccessibleAsync(FileInfo fileInfo, int pauzeInMs = 1000, int retries = 5)
    {
      if (!fileInfo.Exists)
      {
        return; // No need to delete
      }
      var counter = 0;
      // Attempt to open the file
      while (!await FileAccessableAsync(fileInfo))
      {
        await Task.Delay(pauzeInMs);
        counter = counter + 1;
        // With the defaults this gives up silently after six failed probes and about six seconds
        // of waiting; only a file that becomes locked again after the loop raises an exception.
        if (counter > retries) { return; }
      }

      // The file may be removed by its owner while we wait, so existence is checked again.
      fileInfo.Refresh();
      if (!fileInfo.Exists)
      {
        return; // If File doesn't exist there is no need to delete.
      }
      // Check if we can access it now
      if (await FileAccessableAsync(fileInfo))
      {
        // File is no longer in use, delete it
        fileInfo.Delete();
      } else {
        throw new AccessViolationException("File " + fileInfo.FullName + ", could not be deleted");
      }
    }
    /// <summary>
    /// A file counts as accessible when it can be opened for read and write and read from; any
    /// exception, locked or missing, yields false.
    /// </summary>
    private static async Task<bool> FileAccessableAsync(FileInfo file)
    {
      try
      {
        using (var stream = new FileStream(file.FullName, FileMode.Open, FileAccess.ReadWrite))
        {
          // Attempt to read from the file to ensure it is accessible
          byte[] buffer = new byte[1024];
          await stream.ReadAsync(buffer, 0, buffer.Length);
          return true;
        }
      }
      catch
      {
        return false;
      }
    }
  }
}
