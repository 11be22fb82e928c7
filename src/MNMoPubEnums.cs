/// <summary>
/// Lists banner screen positions and banner sizes, each ending with Custom.
/// </summary>
public enum MNMoPubAdPlacement
{
	TopLeft,
	TopCenter,
	TopRight,
	Centered,
	BottomLeft,
	BottomCenter,
	BottomRight,
	Custom
}
public enum MNMoPubBannerType
{
	Size320x50,
	Size300x250,
	Size728x90,
	Size160x600,
	Custom
}
