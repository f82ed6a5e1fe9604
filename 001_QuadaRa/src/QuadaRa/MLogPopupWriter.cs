/*
 * Pops up ERROR-level entries only, and only after Init has run during play; all other entries are
 * ignored.
 */
namespace QuadaRa
{
	public class MLogPopupWriter : MLogWriter
	{
		private bool _isEnable;

		public override void Init()
		{
			if(UnityEngine.Application.isPlaying)
			{
				this._isEnable = true;
			}
		}

		public override void SetDefault()
		{
		}

		public override void Write (MLogData data)
		{
			if (this._isEnable && data.level == MLogLevel.ERROR)
			{
				MLogPopup.Show(data);
			}
		}
	}
}
