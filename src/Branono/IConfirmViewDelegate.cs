/*
 * Told by the native UI whether the user confirmed or cancelled a confirm view.
 */
namespace Branono
{
	public interface IConfirmViewDelegate
	{
		void ConfirmViewDidConfirm();

		void ConfirmViewDidCancel();
	}
}
