// Stand-in for the third-party GlowButton control (a glowing image button).
// This is a stand-in: it is a plain Button; the program uses only Image, Enabled and Click.
namespace GlowButton
{
	public class GlowButton : System.Windows.Forms.Button
	{
	}
}
