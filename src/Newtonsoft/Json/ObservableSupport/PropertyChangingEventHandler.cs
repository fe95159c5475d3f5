/*
 * Handler type for the PropertyChanging event of INotifyPropertyChanging.
 */
namespace Newtonsoft.Json.ObservableSupport
{
	public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
}
