using LanlaRel.Sounds;
using Xunit;

[Collection("GlobalClass")]
public class MessengerTests
{
	[Fact]
	public void ReceivedSoundWithMissingFileDoesNotThrow()
	{
		// The install path has no launcher\IM\resources\audios\Received.wav here; the alert must fail silently.
		Received.Play();
	}
}
