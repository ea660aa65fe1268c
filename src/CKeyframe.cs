
/// <summary>
/// One animated value of a skill camera (position, rotation or field of view).
/// </summary>
public class CKeyframe
{
}
