/// <summary>
/// Reasons a match ended; NONE is the first, zero-valued member.
/// </summary>
public enum FinishReason
{
	NONE,END_OF_MATCH,ABANDON,ERROR
}
;
