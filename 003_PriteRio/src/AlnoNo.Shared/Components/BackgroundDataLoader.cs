namespace AlnoNo.Components
{
    /// <summary>
    /// Loads data of type <typeparamref name="T"/> in the background.
    /// </summary>
    public class BackgroundDataLoader<T>
    {
    }
}
