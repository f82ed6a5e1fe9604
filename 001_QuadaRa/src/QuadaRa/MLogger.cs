using System.Collections.Generic;

namespace QuadaRa
{
	[System.Serializable]
	public class MLogger
	{
		public List<MLogWriter> writerList = new List<MLogWriter>();

		// the writers' fields (ip, port ...) are set before: Init reads them.
		public MLogger(params MLogWriter[] writers)
		{
			this.writerList.AddRange(writers);
			for (int i = 0; i < this.writerList.Count; i++)
			{
				this.writerList[i].Init();
			}
		}

		public void Write(MLogData data)
		{
			for (int i = 0; i < this.writerList.Count; i++)
			{
				this.writerList[i].Write(data);
			}
		}
	}
}
