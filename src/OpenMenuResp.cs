/// <summary>
/// Empty response type that declares no fields or methods of its own.
/// </summary>
public class OpenMenuResp { 
}
