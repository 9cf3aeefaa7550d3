/// <summary>
/// Pairs a value with an error message, and counts a null value as an error too.
/// </summary>
public class Result<T> {
    public T value;
    public string error;

    public Result(T value, string error = null) {
        this.value = value;
        this.error = error;
    }

    public bool HasError {
        get {
            return !string.IsNullOrEmpty(error) || value == null;
        }
    }
}
