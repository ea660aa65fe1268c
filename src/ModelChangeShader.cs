
/// <summary>
/// A timed shader change on one model part: fTime runs up to fDeltaTime; iType is the part index
/// (eModelPart_Max and above are weapons).
/// </summary>
public class ModelChangeShader
{
	public ChangeShaderInfo pInfo;
	public float fTime;
	public float fDeltaTime;
	public int iType;
}
