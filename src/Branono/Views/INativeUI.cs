namespace Branono.Views
{
	/// <summary>
	/// Native dialogs of the device. Alerts and confirms answer through the delegates set at the
	/// time the user taps; spinners are shown and hidden by id.
	/// </summary>
	public interface INativeUI
	{
		IAlertViewDelegate AlertViewDelegate { get; set; }

		IConfirmViewDelegate ConfirmViewDelegate { get; set; }

		void ShowAlertView(string title, string message, string confirmButtonLabel);

		void ShowConfirmView(string title, string message, string confirmButtonLabel, string cancelButtonLabel);

		void ShowSpinner(string spinnerId);

		void HideSpinner(string spinnerId);
	}
}
