/*
 * Sends log entries through the client socket manager. SetDefault fills ip and port from the
 * manager's statics, falling back to GetHostEntry and port 1898. Init pushes the fields back into
 * those statics and, outside the editor, takes the manager instance, so Write does nothing in the
 * editor or before Init.
 */
using System;

namespace QuadaRa
{
	public class MLogSocketWriter : MLogWriter
	{
		public string ip;

		public int port;

		private MClientSocketManager _clientSocketManager;

		public override void Init()
		{
			MClientSocketManager.ip = this.ip;
			MClientSocketManager.port = this.port;

			// The statics are set before this check, so the editor still keeps the configured
			// address.
			if(UnityEngine.Application.isEditor)
			{
				return;
			}

			this._clientSocketManager = MClientSocketManager.instance;
		}

		public override void SetDefault()
		{
			if(String.IsNullOrEmpty(MClientSocketManager.ip) == true)
			{
				this.ip = MClientSocketManager.ip = MClientSocketManager.GetHostEntry();
			}
			else
			{
				this.ip = MClientSocketManager.ip;
			}

			if(MClientSocketManager.port == 0)
			{
				this.port = MClientSocketManager.port = 1898;
			}
			else
			{
				this.port = MClientSocketManager.port;
			}

		}

		public override void Write(MLogData data)
		{
			if(this._clientSocketManager != null)
			{
				this._clientSocketManager.Write(data);
			}
		}
	}
}
