/*
 * Forwards log entries to the viewer captured in Init; outside play mode no viewer is captured, so
 * Write drops every entry.
 */
namespace QuadaRa
{
	public class MLogGUIWriter : MLogWriter
	{
		private MViewer _logViewer;
		public override void Init()
		{
			if(UnityEngine.Application.isPlaying)
			{
				this._logViewer = QuadaRaMain.instance.viewer;
			}
		}

		public override void SetDefault()
		{
		}

		public override void Write(MLogData data)
		{
			if (this._logViewer != null)
			{
				this._logViewer.addLogData(data);
			}
		}
	}
}
