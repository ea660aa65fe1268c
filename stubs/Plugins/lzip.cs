// Small working replacement for the native zip plug-in (lzip) that FilePatchManager unpacks
// patch archives with; the work is done by System.IO.Compression.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

public class lzip
{
	// Entry names of the archive last read by getFileInfo.
	public static List<string> ninfo = new List<string>();

	// Lists the entries of a zip archive into ninfo and returns their unpacked size in bytes.
	public static long getFileInfo(string zipArchive, string path, byte[] FileBuffer)
	{
		ninfo = new List<string>();
		long lTotal = 0;
		try
		{
			using (ZipArchive pZip = ZipFile.OpenRead(zipArchive))
			{
				foreach (ZipArchiveEntry pEntry in pZip.Entries)
				{
					ninfo.Add(pEntry.FullName);
					lTotal += pEntry.Length;
				}
			}
		}
		catch (IOException)
		{
			return 0;
		}
		catch (InvalidDataException)
		{
			return 0;
		}
		return lTotal;
	}

	// Unpacks every entry under outPath. progress[0] counts the files done and proc2[0] the bytes;
	// returns 1 on success, -1 when the archive can't be read.
	public static int decompress_File(string zipArchive, string outPath, int[] progress, byte[] FileBuffer, int[] proc2)
	{
		try
		{
			using (ZipArchive pZip = ZipFile.OpenRead(zipArchive))
			{
				string sRoot = Path.GetFullPath(outPath);
				foreach (ZipArchiveEntry pEntry in pZip.Entries)
				{
					string sDest = Path.GetFullPath(Path.Combine(sRoot, pEntry.FullName));
					if (pEntry.FullName.EndsWith("/"))
					{
						Directory.CreateDirectory(sDest);
					}
					else
					{
						Directory.CreateDirectory(Path.GetDirectoryName(sDest));
						pEntry.ExtractToFile(sDest, true);
						if (proc2 != null) proc2[0] += (int)pEntry.Length;
					}
					if (progress != null) progress[0]++;
				}
			}
		}
		catch (IOException)
		{
			return -1;
		}
		catch (InvalidDataException)
		{
			return -1;
		}
		return 1;
	}
}
