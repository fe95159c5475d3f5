namespace Newtonsoft.Json.ObservableSupport
{
    // This interface should match System.ComponentModel.INotifyPropertyChanging from .NET 3

    /// <summary>
    /// Notifies clients that a property value is changing.
    /// </summary>
    public interface INotifyPropertyChanging
    {
        /// <summary>
        /// Occurs when a property value is changing.
        /// </summary>
        event PropertyChangingEventHandler PropertyChanging;
    }
}
