// The host's level scenes: filled in below.
static class Levels
{
	public static void Register() { }
}
