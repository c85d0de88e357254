/*
 * Streams one HTTP GET into a local file on a thread-pool task while the caller reads the volatile
 * progress and result fields. start resets that state and launches download. download updates
 * process as bytes arrive, then sets success or error. It sets finished last, so a poller that
 * sees finished also sees the outcome.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

/// <summary>
/// Downloads one url to a local file on a background task; the caller polls finished each frame.
/// </summary>
public class httpDownLoad {
	/// <summary>
	/// One client is shared by every instance, so all downloads go through it.
	/// </summary>
	private static readonly HttpClient s_client = new HttpClient();

	private volatile int m_process;
	private volatile bool m_finished;
	private volatile bool m_success;
	private volatile string m_error = string.Empty;

	public int process {
		get { return m_process; }
	}

	public bool finished {
		get { return m_finished; }
	}

	public bool success {
		get { return m_success; }
	}

	public string error {
		get { return m_error; }
	}

	public void start(string url, string localPath) {
		m_process = 0;
		m_finished = false;
		m_success = false;
		m_error = string.Empty;
		Task.Run(() => download(url, localPath));
	}

	async Task download(string url, string localPath) {
		try {
			using(HttpResponseMessage response = await s_client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead)) {
				response.EnsureSuccessStatusCode();
				// Without a Content-Length header, total is 0 and process stays 0 until the final
				// 100.
				long total = response.Content.Headers.ContentLength ?? 0;
				using(Stream input = await response.Content.ReadAsStreamAsync())
				using(FileStream output = File.Create(localPath)) {
					byte[] buffer = new byte[8192];
					long done = 0;
					int n;
					while((n = await input.ReadAsync(buffer, 0, buffer.Length)) > 0) {
						output.Write(buffer, 0, n);
						done += n;
						// Multiplying before dividing keeps the percentage from flooring to 0:
						// 16384 of 20000 bytes gives 1638400 / 20000 = 81.
						if(total > 0)
							m_process = (int)(done * 100 / total);
					}
				}
			}
			m_process = 100;
			m_success = true;
		} catch(Exception e) {
			m_error = e.Message;
		}
		m_finished = true;
	}
}
