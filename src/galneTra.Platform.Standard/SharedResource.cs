namespace galneTra.Platform.Standard;

// For: IStringLocalizer<SharedResource>
public class SharedResource
{
    // This class is a marker for resource localization.
}
