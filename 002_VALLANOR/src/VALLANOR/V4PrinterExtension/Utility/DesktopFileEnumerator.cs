/*
 * Lists the files directly inside a directory on a thread-pool task. Any exception, such as a
 * missing directory, denied access or a null path, yields an empty list instead of a fault.
 */
using VALLANOR.V4DriverCommonLib.Util;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace VALLANOR.V4PrinterExtension.Utility
{
  internal sealed class DesktopFileEnumerator : IFileEnumerator
  {
    public Task<IEnumerable<string>> EnumerateFilesAsync(string path)
    {
      // Directory.GetFiles blocks, so it runs inside Task.Run; the result holds full paths of
      // files only, without subdirectories.
      return Task.Run<IEnumerable<string>>(() =>
      {
        try
        {
          return Directory.GetFiles(path);
        }
        catch
        {
          return new List<string>();
        }
      });
    }
  }
}
