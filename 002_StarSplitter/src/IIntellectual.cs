/// <summary>
/// Something with AI that an effect can switch off and on.
/// </summary>
public interface IIntellectual
{
	bool AiEnabled { get; set; }
}
