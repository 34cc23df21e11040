/*
 * Reveals buf_dc onto dc through a rounded region whose right edge sits at 2*paramx with 2*Width
 * corners; clip cleared, region always deleted.
 */
namespace CallaFen
{
	public class CurvedRevealLeftEffect : XYEffect
	{
		public override void refresh(GDIDC buf_dc, GDIDC dc)
		{
			System.IntPtr intPtr = GdiApi.CreateRoundRectRgn(-2 * base.Width, 0, 2 * this.paramx, base.Height + 1, 2 * base.Width, 2 * base.Width);
			try
			{
				buf_dc.GdiSelectClipRgn(intPtr);
				dc.Draw(buf_dc.hDC, 0, 0, 0, 0);
				buf_dc.GdiSelectClipRgn(System.IntPtr.Zero);
			}
			finally
			{
				GdiApi.DeleteObject(intPtr);
			}
		}
	}
}
