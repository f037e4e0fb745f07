/// <summary>
/// Receives the confirmation of the phone's alert with buttons.
/// </summary>
public interface IAlertView
{
	void getAlertSucc();
}
