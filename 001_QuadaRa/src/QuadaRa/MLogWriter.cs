/*
 * Base for log output targets: Init prepares, SetDefault fills settings, Write emits.
 */
namespace QuadaRa
{
	[System.Serializable]
	public abstract class MLogWriter
	{
		public abstract void Init();

		public abstract void SetDefault();

		public abstract void Write(MLogData data);
	}
}
