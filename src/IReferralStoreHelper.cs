/// <summary>
/// Interface with a single parameterless Show method that returns nothing.
/// </summary>
public interface IReferralStoreHelper
{
	void Show();
}
