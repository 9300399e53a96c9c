/*
 * Told by the native UI when the user dismisses an alert view.
 */
namespace Branono
{
	public interface IAlertViewDelegate
	{
		void AlertViewDidDismiss();
	}
}
