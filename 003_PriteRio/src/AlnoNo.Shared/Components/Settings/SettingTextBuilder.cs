/*
 * Builds a block of setting text by appending pieces, each optionally prefixed with "caption: ",
 * and puts a separator only between pieces. Add and AddTime return the builder so calls can be
 * chained. ToLines splits only on newlines, so pieces joined with a custom separator stay on one
 * line.
 */
using System;
using System.Text;

namespace AlnoNo.Components.Settings
{
public class SettingTextBuilder
{
	private readonly StringBuilder _sb;

	public SettingTextBuilder()
	{
		this._sb = new StringBuilder();
	}

	public SettingTextBuilder Add(string text, string sep = null, string caption = null)
	{
		// The first piece gets no separator; a null sep falls back to a newline.
		if (_sb.Length > 0)
		{
			_sb.Append(sep ?? "\n");
		}
		// This calls the caption extension, so a null text throws.
		_sb.Append(text.ToString(caption));
		return this;
	}

	/// <summary>
	/// details gives "1h 5m 7s", otherwise zero-padded "01:05:07". TimeSpan.Hours drops whole days,
	/// so 26 hours shows as 2 hours.
	/// </summary>
	public SettingTextBuilder AddTime(TimeSpan time, bool canSeconds, bool details, string sep = null, string caption = null)
	{
		if (details)
		{
			if (canSeconds)
			{
				this.Add(string.Format("{0}h {1}m {2}s", time.Hours, time.Minutes, time.Seconds).ToString(caption), sep);
			}
			else
			{
				this.Add(string.Format("{0}h {1}m", time.Hours, time.Minutes).ToString(caption), sep);
			}
		}
		else if (canSeconds)
		{
			this.Add(string.Format("{0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds).ToString(caption), sep);
		}
		else
		{
			this.Add(string.Format("{0:00}:{1:00}", time.Hours, time.Minutes).ToString(caption), sep);
		}
		return this;
	}

	/// <summary>
	/// With the default separator, three Add calls give three lines.
	/// </summary>
	public string[] ToLines()
	{
		return this._sb.ToString().Split('\n');
	}

	public override string ToString()
	{
		return this._sb.ToString();
	}
}
}
