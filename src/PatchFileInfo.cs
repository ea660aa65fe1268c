/// <summary>
/// One entry of a patch list: the file's path, its version and its size in bytes.
/// </summary>
public class PatchFileInfo
{
    public string strPath;
    public long lVersion;
    public long lSize;
}
