/*
 * Holds a story script as an ordered list of typed steps and converts it to and from XML. The
 * constructor passes each child element to ParseStoryData, which picks a step class from the
 * element name. Step classes that carry animations also call ParseActionData to read their
 * ActionList child. MakeElementText works the other way: each step writes its own element, and
 * StoryInfo wraps them in Category and Story tags. MakeClone and Copy make deep copies,
 * MakeDataInstance and MakeActionInstance build default steps and actions, and every colour is
 * written with ToFullHexCode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using UnityEngine;

public class StoryInfo
{
	/// <summary>
	/// Member names are also XML element names. ParseStoryData parses element names with
	/// Enum.Parse, so spelling and case must match exactly. TextureData and BalloonTextData write
	/// dataType.ToString() as their tag, so renaming a member changes the file format.
	/// </summary>
	public enum DataType
	{
		Background,
		Texture,
		Text,
		BalloonText,
		Event,
		Sound,
		Wait,
		ComSprite,
		Sprite,
		Destroy,
		Touch,
	}

	/// <summary>
	/// Member names are the element names inside an ActionList, and ActionData reads its Type from
	/// its own element name, so renaming a member breaks parsing of existing data.
	/// </summary>
	public enum ActionType
	{
		ChangeColor,
		Move,
		Scale,
		Shake,
		ChangeImg,
	}

	/// <summary>
	/// Each implementation's Copy casts its argument to its own concrete class, so the source must
	/// be the same type (or a subclass); anything else throws InvalidCastException. Only
	/// TextureData and its subclasses, TextData and BalloonTextData act on copyActions.
	/// </summary>
	public interface IStoryData
	{
		DataType dataType { get; }
		string MakeElementText();
		IStoryData MakeClone();
		List<ActionData> ActionList { get; set; }
		void Copy(IStoryData data, bool copyActions = true);
	}

	/// <summary>
	/// Placement and style of a text label, used by TextData and BalloonTextData and written as
	/// their LabelData child element.
	/// </summary>
	public class LabelInfo
	{
		public int TextId { get; set; }
		public UIWidget.Pivot Pivot { get; set; }
		public Vector3 LocalPos { get; set; }
		public int FontSize { get; set; }
		public Color FontColor { get; set; }

		public LabelInfo(XElement e)
		{
			TextId = e.GetInt("TextId");
			Pivot = e.GetEnum<UIWidget.Pivot>("Pivot");
			LocalPos = e.GetVector3("X", "Y");
			FontSize = e.GetInt("FontSize");
			FontColor = e.GetColorFromHex("FontColor");
		}

		/// <summary>
		/// LocalPos keeps its default of Vector3.zero; the colour is opaque black.
		/// </summary>
		public LabelInfo()
		{
			TextId = 1;
			Pivot = UIWidget.Pivot.Center;
			FontSize = 20;
			FontColor = new Color(0f, 0f, 0f, 1f);
		}

		public void Copy(LabelInfo data)
		{
			TextId = data.TextId;
			Pivot = data.Pivot;
			LocalPos = data.LocalPos;
			FontSize = data.FontSize;
			FontColor = data.FontColor;
		}

		/// <summary>
		/// Coordinates are cast to int, which truncates toward zero (12.7 becomes 12, -3.9 becomes
		/// -3), so fractional positions are lost on a round trip. Opaque black is written as
		/// "000000ff".
		/// </summary>
		public string MakeElementText()
		{
			return string.Format("<LabelData TextId=\"{0}\" Pivot=\"{1}\" X=\"{2}\" Y=\"{3}\" FontSize=\"{4}\" FontColor=\"{5}\"/>", TextId, Pivot, (int)LocalPos.x, (int)LocalPos.y, FontSize, ToFullHexCode(FontColor));
		}
	}

	public class DestroyData : IStoryData
	{
		public DataType dataType { get { return DataType.Destroy; } }
		/// <summary>
		/// In DestroyData, TouchData, BackgroundData, EventData, WaitData and SoundData, nothing in
		/// these classes ever assigns ActionList. It stays null unless a caller sets it, and none
		/// of their writers read it.
		/// </summary>
		public List<ActionData> ActionList { get; set; }
		public DataType TargetType { get; set; }
		public int TargetId { get; set; }

		public DestroyData(XElement e)
		{
			TargetType = e.GetEnum<DataType>("TargetType");
			TargetId = e.GetInt("TargetId");
		}

		public DestroyData()
		{
		}

		public string MakeElementText()
		{
			return string.Format("<Destroy TargetType=\"{0}\" TargetId=\"{1}\"/>", TargetType, TargetId);
		}

		public IStoryData MakeClone()
		{
			var newData = new DestroyData();
			newData.Copy(this);
			return newData;
		}

		/// <summary>
		/// Copies only the target fields and ignores copyActions, so the receiver's ActionList is
		/// left as it was.
		/// </summary>
		public void Copy(IStoryData data, bool copyActions = true)
		{
			var castData = (DestroyData)data;
			TargetType = castData.TargetType;
			TargetId = castData.TargetId;
		}
	}
	
	public class TouchData : IStoryData
	{
		public DataType dataType { get { return DataType.Touch; } }
		public List<ActionData> ActionList { get; set; }
		public int Count { get; set; }

		public TouchData(XElement e)
		{
			Count = e.GetInt("Count");
		}

		public TouchData()
		{
			// Defaults to one touch; the parsing constructor takes the Count attribute as given.
			Count = 1;
		}

		public string MakeElementText()
		{
			return string.Format("<Touch Count=\"{0}\"/>", Count);
		}

		public IStoryData MakeClone()
		{
			var newData = new TouchData();
			newData.Copy(this);
			return newData;
		}

		public void Copy(IStoryData data, bool copyActions = true)
		{
			var castData = (TouchData)data;
			Count = castData.Count;
		}
	}

	public class BackgroundData : IStoryData
	{
		public DataType dataType { get { return DataType.Background; } }
		public List<ActionData> ActionList { get; set; }
		public string FileName { get; set; }

		public BackgroundData(XElement e)
		{
			FileName = e.GetString("FileName");
		}

		public BackgroundData()
		{
			FileName = "dummyFile";
		}

		public string MakeElementText()
		{
			return string.Format("<Background FileName=\"{0}\"/>", FileName);
		}

		public IStoryData MakeClone()
		{
			var newData = new BackgroundData();
			newData.Copy(this);
			return newData;
		}

		public void Copy(IStoryData data, bool copyActions = true)
		{
			var castData = (BackgroundData)data;
			FileName = castData.FileName;
		}
	}

	/// <summary>
	/// Uses the same fields and attributes as TextureData; only the element name and the clone type
	/// differ. TextureData.Copy casts to TextureData, so it copies between any of these
	/// texture-like classes.
	/// </summary>
	public class ComSpriteData : TextureData
	{
		public override DataType dataType { get { return DataType.ComSprite; } }

		public ComSpriteData(XElement e) : base(e)
		{
		}

		public ComSpriteData()
		{
		}

		/// <summary>
		/// This override is what keeps a clone as ComSpriteData. The base MakeClone would create a
		/// TextureData, which writes a Texture element instead.
		/// </summary>
		public override IStoryData MakeClone()
		{
			var newData = new ComSpriteData();
			newData.Copy(this);
			return newData;
		}
	}

	public class SpriteData : TextureData
	{
		public override DataType dataType { get { return DataType.Sprite; } }

		public SpriteData(XElement e) : base(e)
		{
		}

		public SpriteData()
		{
		}

		public override IStoryData MakeClone()
		{
			var newData = new SpriteData();
			newData.Copy(this);
			return newData;
		}
	}

	public class TextureData : IStoryData
	{
		/// <summary>
		/// Virtual so that SpriteData and ComSpriteData produce their own element names in
		/// MakeElementText, which ParseStoryData then maps back to the right class.
		/// </summary>
		public virtual DataType dataType { get { return DataType.Texture; } }
		public List<ActionData> ActionList { get; set; }
		public int Id { get; set; }
		public string FileName { get; set; }
		public UIWidget.Pivot Pivot { get; set; }
		public int Depth { get; set; }
		public Vector3 Pos { get; set; }
		public Vector3 Scale { get; set; }
		public Color RgbaColor { get; set; }

		public TextureData(XElement e)
		{
			Id = e.GetInt("Id");
			FileName = e.GetString("FileName");
			Pivot = e.GetEnum<UIWidget.Pivot>("Pivot");
			Depth = e.GetInt("Depth");
			Pos = e.GetVector3("X", "Y");
			// Z is always 0; only ScaleX and ScaleY are stored in the XML.
			Scale = new Vector3(e.GetFloat("ScaleX"), e.GetFloat("ScaleY"), 0f);
			RgbaColor = e.GetColorFromHex("RgbaColor");
			ActionList = ParseActionData(e);
		}

		/// <summary>
		/// Pos is left at Vector3.zero; scale 1 and opaque white make a texture that shows
		/// unchanged.
		/// </summary>
		public TextureData()
		{
			Id = 1;
			FileName = "dummyFile";
			Pivot = UIWidget.Pivot.Center;
			Depth = 1;
			Scale = Vector3.one;
			RgbaColor = new Color(1f, 1f, 1f, 1f);
			ActionList = new List<ActionData>();
		}

		public string MakeElementText()
		{
			var sb = new StringBuilder();
			sb.Append("<");
			sb.Append(dataType.ToString());
			sb.Append(" ");
			// Scale is rounded to two decimals, so 1.236 becomes "1.24". Position is truncated to
			// int like LabelInfo.
			sb.Append(string.Format("Id=\"{0}\" FileName=\"{1}\" Pivot=\"{2}\" Depth=\"{3}\" X=\"{4}\" Y=\"{5}\" ScaleX=\"{6}\" ScaleY=\"{7}\" RgbaColor=\"{8}\"", Id, FileName, Pivot, Depth, (int)Pos.x, (int)Pos.y, Scale.x.ToString("0.00"), Scale.y.ToString("0.00"), ToFullHexCode(RgbaColor)));
			// Without actions the element closes itself, e.g. <Texture Id="1" ...
			// RgbaColor="ffffffff"/>. With actions the opening tag ends in ">", an ActionList
			// block follows with one action per line, and the element closes with </Texture>.
			if (ActionList.Count > 0)
			{
				sb.AppendLine(">");
				sb.AppendLine("<ActionList>");
				foreach (var action in ActionList)
				{
					sb.AppendLine(action.MakeElementText());
				}
				sb.AppendLine("</ActionList>");
				sb.Append(string.Format("</{0}>", dataType.ToString()));
			}
			else
			{
				sb.Append("/>");
			}

			return sb.ToString();
		}

		public virtual IStoryData MakeClone()
		{
			var newData = new TextureData();
			newData.Copy(this);
			return newData;
		}

		/// <summary>
		/// Id is copied too, so a clone has the same Id as its source. Actions are cloned one by
		/// one through ActionData.MakeClone, so editing the copy's actions leaves the source alone.
		/// copyActions false gives an empty list rather than a shared one.
		/// </summary>
		public void Copy(IStoryData data, bool copyActions = true)
		{
			var castData = (TextureData)data;
			Id = castData.Id;
			FileName = castData.FileName;
			Pivot = castData.Pivot;
			Pos = castData.Pos;
			Depth = castData.Depth;
			Scale = castData.Scale;
			RgbaColor = castData.RgbaColor;
			if (copyActions)
			{
				ActionList = castData.ActionList.Select(c => c.MakeClone()).ToList();
			}
			else
			{
				ActionList = new List<ActionData>();
			}
		}
	}

	public class BalloonTextData : IStoryData
	{
		public DataType dataType { get { return DataType.BalloonText; } }
		public List<ActionData> ActionList { get; set; }
		public int Id { get; set; }
		public string BalloonName { get; set; }
		public Vector3 Pos { get; set; }
		public Vector3 Scale { get; set; }
		public int Depth { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public LabelInfo LabelData { get; set; }

		public BalloonTextData(XElement e)
		{
			Id = e.GetInt("Id");
			BalloonName = e.GetString("BalloonName");
			Pos = e.GetVector3("X", "Y");
			Scale = new Vector3(e.GetFloat("ScaleX"), e.GetFloat("ScaleY"), 0f);
			Depth = e.GetInt("Depth");
			Width = e.GetInt("Width");
			Height = e.GetInt("Height");
			// Reads the label from the LabelData child and the actions from an optional ActionList
			// child.
			LabelData = new LabelInfo(e.Element("LabelData"));
			ActionList = ParseActionData(e);
		}

		public BalloonTextData()
		{
			Id = 1;
			BalloonName = "Dummy";
			Scale = Vector3.one;
			Depth = 1;
			Width = 100;
			Height = 100;
			LabelData = new LabelInfo();
			ActionList = new List<ActionData>();
		}

		/// <summary>
		/// Always writes an opening tag, a closing tag and a LabelData child between them; the
		/// ActionList block is added only when the list has entries.
		/// </summary>
		public string MakeElementText()
		{
			var sb = new StringBuilder();
			sb.Append(string.Format("<{0} ", dataType.ToString()));
			sb.AppendLine(string.Format("Id=\"{0}\" BalloonName=\"{1}\" X=\"{2}\" Y=\"{3}\" ScaleX=\"{4}\" ScaleY=\"{5}\" Depth=\"{6}\" Width=\"{7}\" Height=\"{8}\">", Id, BalloonName, (int)Pos.x, (int)Pos.y, Scale.x.ToString("0.00"), Scale.y.ToString("0.00"), Depth, Width, Height));
			sb.AppendLine(LabelData.MakeElementText());
			if (ActionList.Count > 0)
			{
				sb.AppendLine("<ActionList>");
				foreach (var action in ActionList)
				{
					sb.AppendLine(action.MakeElementText());
				}
				sb.AppendLine("</ActionList>");
			}

			sb.Append(string.Format("</{0}>", dataType.ToString()));
			return sb.ToString();
		}

		public IStoryData MakeClone()
		{
			var newData = new BalloonTextData();
			newData.Copy(this);
			return newData;
		}

		public void Copy(IStoryData data, bool copyActions = true)
		{
			var castData = (BalloonTextData)data;
			Id = castData.Id;
			BalloonName = castData.BalloonName;
			Pos = castData.Pos;
			Scale = castData.Scale;
			Depth = castData.Depth;
			Width = castData.Width;
			Height = castData.Height;
			// A fresh LabelInfo is filled here, so the copy never shares its label object with the
			// source.
			LabelData = new LabelInfo();
			LabelData.Copy(castData.LabelData);
			if (copyActions)
			{
				ActionList = castData.ActionList.Select(c => c.MakeClone()).ToList();
			}
			else
			{
				ActionList = new List<ActionData>();
			}
		}
	}

	public class TextData : IStoryData
	{
		public DataType dataType { get { return DataType.Text; } }
		public List<ActionData> ActionList { get; set; }
		public LabelInfo LabelData { get; set; }
		public int Id { get; set; }

		public TextData(XElement e)
		{
			Id = e.GetInt("Id");
			ActionList = ParseActionData(e);
			LabelData = new LabelInfo(e.Element("LabelData"));
		}

		public TextData()
		{
			Id = 1;
			LabelData = new LabelInfo();
			ActionList = new List<ActionData>();
		}

		public string MakeElementText()
		{
			var sb = new StringBuilder();
			sb.AppendLine(string.Format("<{0} Id=\"{1}\">", dataType, Id));
			sb.AppendLine(LabelData.MakeElementText());
			if (ActionList.Count > 0)
			{
				sb.AppendLine("<ActionList>");
				foreach (var action in ActionList)
				{
					sb.AppendLine(action.MakeElementText());
				}
				sb.AppendLine("</ActionList>");
			}

			sb.Append(string.Format("</{0}>", dataType));
			return sb.ToString();
		}

		public IStoryData MakeClone()
		{
			var newData = new TextData();
			newData.Copy(this);
			return newData;
		}

		public void Copy(IStoryData data, bool copyActions= true)
		{
			var castData = (TextData)data;
			Id = castData.Id;
			// Copies into the existing LabelData object instead of replacing it. Both constructors
			// assign LabelData, and that is what keeps this call from hitting null.
			LabelData.Copy(castData.LabelData);
			if (copyActions)
			{
				ActionList = castData.ActionList.Select(c => c.MakeClone()).ToList();
			}
			else
			{
				ActionList = new List<ActionData>();
			}
		}
	}

	public class EventData : IStoryData
	{
		public DataType dataType { get { return DataType.Event; } }
		public List<ActionData> ActionList { get; set; }

		/// <summary>
		/// Written and read by name through the Type attribute.
		/// </summary>
		public enum EventType
		{
			None,
			Flash,
			Blind,
			ClearBlind,
		}

		public EventType Type { get; set; }

		public EventData(XElement e)
		{
			Type = e.GetEnum<EventType>("Type");
		}

		/// <summary>
		/// Type stays at its default, None (the enum's zero member).
		/// </summary>
		public EventData()
		{
		}

		public string MakeElementText()
		{
			return string.Format("<Event Type=\"{0}\"/>", Type.ToString());
		}

		public IStoryData MakeClone()
		{
			var newData = new EventData();
			newData.Copy(this);
			return newData;
		}

		public void Copy(IStoryData data, bool copyActions = true)
		{
			var castData = (EventData)data;
			Type = castData.Type;
		}
	}

	public class WaitData : IStoryData
	{
		public DataType dataType { get { return DataType.Wait; } }
		public List<ActionData> ActionList { get; set; }
		public float Time { get; set; }

		public WaitData(XElement e)
		{
			Time = e.GetFloat("Time");
		}

		public WaitData()
		{
		}

		public string MakeElementText()
		{
			// Time is written with two decimals: 1.5 becomes "1.50".
			return string.Format("<Wait Time=\"{0}\"/>", Time.ToString("0.00"));
		}

		public IStoryData MakeClone()
		{
			var newData = new WaitData();
			newData.Copy(this);
			return newData;
		}

		public void Copy(IStoryData data, bool copyActions = true)
		{
			var castData = (WaitData)data;
			Time = castData.Time;
		}
	}

	public class SoundData : IStoryData
	{
		public DataType dataType { get { return DataType.Sound; } }
		public List<ActionData> ActionList { get; set; }
		public string FileName { get; set; }

		public SoundData(XElement e)
		{
			FileName = e.GetString("FileName");
		}

		public SoundData()
		{
			// An empty FileName is written as FileName="".
			FileName = string.Empty;
		}

		public string MakeElementText()
		{
			return string.Format("<Sound FileName=\"{0}\"/>", FileName);
		}

		public IStoryData MakeClone()
		{
			var newData = new SoundData();
			newData.Copy(this);
			return newData;
		}

		public void Copy(IStoryData data, bool copyActions = true)
		{
			var castData = (SoundData)data;
			FileName = castData.FileName;
		}
	}

	/// <summary>
	/// Steps in document order; MakeElementText writes them back in the same order.
	/// </summary>
	public List<IStoryData> DataList { get; set; }

	/// <summary>
	/// Expects the element whose direct children are the step elements, such as the Story element
	/// written by MakeElementText. Every child becomes exactly one entry.
	/// </summary>
	public StoryInfo(XElement e)
	{
		DataList = e.Elements().Select(c => ParseStoryData(c)).ToList();
	}

	/// <summary>
	/// Output has the shape &lt;Category&gt;&lt;Story&gt;steps&lt;/Story&gt;&lt;/Category&gt;, with
	/// each tag and step on its own line.
	/// </summary>
	public string MakeElementText()
	{
		var sb = new StringBuilder();
		sb.AppendLine("<Category>");
		sb.AppendLine("<Story>");
		foreach (var data in DataList)
		{
			sb.AppendLine(data.MakeElementText());
		}
		sb.AppendLine("</Story>");
		sb.AppendLine("</Category>");
		return sb.ToString();
	}

	/// <summary>
	/// Enum.Parse throws ArgumentException for an element name that is not a DataType member. Each
	/// of the eleven members has a case, so a parsed name never reaches the null return.
	/// </summary>
	private static IStoryData ParseStoryData(XElement e)
	{
		var type = (DataType)Enum.Parse(typeof(DataType), e.Name.ToString());
		switch (type)
		{
			case DataType.Touch:
				return new TouchData(e);
			case DataType.Background:
				return new BackgroundData(e);
			case DataType.Sprite:
				return new SpriteData(e);
			case DataType.ComSprite:
				return new ComSpriteData(e);
			case DataType.Texture:
				return new TextureData(e);
			case DataType.Text:
				return new TextData(e);
			case DataType.BalloonText:
				return new BalloonTextData(e);
			case DataType.Event:
				return new EventData(e);
			case DataType.Sound:
				return new SoundData(e);
			case DataType.Wait:
				return new WaitData(e);
			case DataType.Destroy:
				return new DestroyData(e);
		}
		return null;
	}

	/// <summary>
	/// Returns an empty list, never null, when there is no ActionList child. Each child element
	/// becomes one action in order, and an unknown element name throws from Enum.Parse.
	/// </summary>
	private static List<ActionData> ParseActionData(XElement basicElement)
	{
		var actionDataElement = basicElement.Element("ActionList");
		if (actionDataElement == null)
		{
			return new List<ActionData>();
		}

		var list = new List<ActionData>();
		foreach (var e in actionDataElement.Elements())
		{
			var type = (ActionType)Enum.Parse(typeof(ActionType), e.Name.ToString());
			switch (type)
			{
				case ActionType.ChangeColor:
					list.Add(new ActionChangeColor(e));
					break;
				case ActionType.Move:
					list.Add(new ActionMove(e));
					break;
				case ActionType.Scale:
					list.Add(new ActionScale(e));
					break;
				case ActionType.Shake:
					list.Add(new ActionShake(e));
					break;
				case ActionType.ChangeImg:
					list.Add(new ActionChangeImg(e));
					break;
			}
		}

		return list;
	}

	/// <summary>
	/// Scales each channel by 255, truncates it, and writes it as two lowercase hex digits in RGBA
	/// order. For example, r=1 gives 255, which is "ff", and g=0.5 gives 127, which is "7f". b=0.02
	/// gives 5, which is "5" and is padded to "05". Channels in 0 to 1 always produce eight
	/// characters.
	/// </summary>
	private static string ToFullHexCode(Color c)
	{
		var rHex = Convert.ToString((int)(c.r * 255), 16);
		if (rHex.Length == 1)
		{
			rHex = "0" + rHex;
		}
		var gHex = Convert.ToString((int)(c.g * 255), 16);
		if (gHex.Length == 1)
		{
			gHex = "0" + gHex;
		}
		var bHex = Convert.ToString((int)(c.b * 255), 16);
		if (bHex.Length == 1)
		{
			bHex = "0" + bHex;
		}
		var aHex = Convert.ToString((int)(c.a * 255), 16);
		if (aHex.Length == 1)
		{
			aHex = "0" + aHex;
		}
		return string.Format("{0}{1}{2}{3}", rHex, gHex, bHex, aHex);
	}

	/// <summary>
	/// Base for timed animations attached to a step. Only subclasses are instantiated in this file,
	/// and the base MakeElementText returns null, so only subclasses produce XML.
	/// </summary>
	public class ActionData
	{
		public ActionType Type { get; set; }
		public bool ForceWait { get; set; }
		public float Time { get; set; }

		/// <summary>
		/// Type comes from the element's own name, not from an attribute.
		/// </summary>
		public ActionData(XElement e)
		{
			Type = (ActionType)Enum.Parse(typeof(ActionType), e.Name.ToString());
			ForceWait = e.GetBool("ForceWait");
			Time = e.GetFloat("Time");
		}

		/// <summary>
		/// ForceWait starts true and Time starts at 0 unless a subclass constructor sets it.
		/// </summary>
		public ActionData(ActionType _Type)
		{
			Type = _Type;
			ForceWait = true;
		}

		public virtual string MakeElementText()
		{
			return null;
		}

		/// <summary>
		/// The factory picks the subclass from Type and Copy then fills it in. Type must therefore
		/// match the actual subclass, or the cast in CopyDatas fails.
		/// </summary>
		public ActionData MakeClone()
		{
			var clone = MakeActionInstance(Type);
			clone.Copy(this);
			return clone;
		}

		/// <summary>
		/// Shared fields are copied first and then CopyDatas copies the subclass fields. The copied
		/// Time replaces the default Time that a subclass constructor set.
		/// </summary>
		public void Copy(ActionData data)
		{
			ForceWait = data.ForceWait;
			Time = data.Time;
			CopyDatas(data);
		}

		/// <summary>
		/// Hook for subclass-specific fields. Each override casts data to its own class.
		/// </summary>
		protected virtual void CopyDatas(ActionData data)
		{
		}
	}

	public class ActionChangeColor : ActionData
	{
		public Color ToRgbaColor { get; set; }

		public ActionChangeColor(XElement e) : base(e)
		{
			ToRgbaColor = e.GetColorFromHex("ToRgbaColor");
		}

		public ActionChangeColor(ActionType _Type) : base(_Type)
		{
			ToRgbaColor = new Color(1f, 1f, 1f, 1f);
		}

		public override string MakeElementText()
		{
			return string.Format("<ChangeColor ToRgbaColor=\"{0}\" Time=\"{1}\" ForceWait=\"{2}\"/>", ToFullHexCode(ToRgbaColor), Time.ToString("0.00"), ForceWait.ToString());
		}

		protected override void CopyDatas(ActionData data)
		{
			var castData = (ActionChangeColor)data;
			ToRgbaColor = castData.ToRgbaColor;
		}
	}

	public class ActionMove : ActionData
	{
		public Vector3 ToPosition { get; set; }
		public LeanTweenType CurveType { get; set; }

		public ActionMove(XElement e) : base(e)
		{
			// ToPosition is read from the ToX and ToY attributes.
			ToPosition = e.GetVector3("ToX", "ToY");
			CurveType = e.GetEnum<LeanTweenType>("CurveType");
		}

		public ActionMove(ActionType _Type) : base(_Type)
		{
			CurveType = LeanTweenType.linear;
		}

		public override string MakeElementText()
		{
			return string.Format("<Move ToX=\"{0}\" ToY=\"{1}\" CurveType=\"{2}\" Time=\"{3}\" ForceWait=\"{4}\"/>", (int)ToPosition.x, (int)ToPosition.y, CurveType.ToString(), Time.ToString("0.00"), ForceWait.ToString());
		}

		protected override void CopyDatas(ActionData data)
		{
			var castData = (ActionMove)data;
			ToPosition = castData.ToPosition;
			CurveType = castData.CurveType;
		}
	}

	public class ActionScale : ActionData
	{
		public Vector3 ToScale { get; set; }
		public LeanTweenType CurveType { get; set; }

		public ActionScale(XElement e) : base(e)
		{
			// Z is always 0; the attributes ToX and ToY hold scale factors here, not positions.
			ToScale = new Vector3(e.GetFloat("ToX"), e.GetFloat("ToY"), 0f);
			CurveType = e.GetEnum<LeanTweenType>("CurveType");
		}

		public ActionScale(ActionType _Type) : base(_Type)
		{
			ToScale = Vector3.one;
			CurveType = LeanTweenType.linear;
		}

		public override string MakeElementText()
		{
			return string.Format("<Scale ToX=\"{0}\" ToY=\"{1}\" CurveType=\"{2}\" Time=\"{3}\" ForceWait=\"{4}\"/>", ToScale.x.ToString("0.00"), ToScale.y.ToString("0.00"), CurveType.ToString(), Time.ToString("0.00"), ForceWait.ToString());
		}

		protected override void CopyDatas(ActionData data)
		{
			var castData = (ActionScale)data;
			ToScale = castData.ToScale;
			CurveType = castData.CurveType;
		}
	}

	public class ActionShake : ActionData
	{
		public int ShakeX { get; set; }
		public int ShakeY { get; set; }

		public ActionShake(XElement e) : base(e)
		{
			ShakeX = e.GetInt("ShakeX");
			ShakeY = e.GetInt("ShakeY");
		}

		/// <summary>
		/// Defaults to a 20-by-20 shake lasting 0.3 seconds.
		/// </summary>
		public ActionShake(ActionType _Type) : base(_Type)
		{
			ShakeX = 20;
			ShakeY = 20;
			Time = 0.3f;
		}

		public override string MakeElementText()
		{
			return string.Format("<Shake ShakeX=\"{0}\" ShakeY=\"{1}\" Time=\"{2}\" ForceWait=\"{3}\"/>", ShakeX, ShakeY, Time.ToString("0.00"), ForceWait.ToString());
		}

		protected override void CopyDatas(ActionData data)
		{
			var castData = (ActionShake)data;
			ShakeX = castData.ShakeX;
			ShakeY = castData.ShakeY;
		}
	}

	public class ActionChangeImg : ActionData
	{
		public string FileName { get; set; }

		public ActionChangeImg(XElement e) : base(e)
		{
			FileName = e.GetString("FileName");
		}

		/// <summary>
		/// FileName is not set and stays null, which string.Format writes as FileName="".
		/// </summary>
		public ActionChangeImg(ActionType _Type) : base(_Type)
		{
			Time = 0.1f;
		}

		public override string MakeElementText()
		{
			return string.Format("<ChangeImg FileName=\"{0}\" Time=\"{1}\" ForceWait=\"{2}\"/>", FileName, Time.ToString("0.00"), ForceWait.ToString());
		}

		protected override void CopyDatas(ActionData data)
		{
			var castData = (ActionChangeImg)data;
			FileName = castData.FileName;
		}
	}

	/// <summary>
	/// Builds a step filled with its parameterless-constructor defaults. A DataType value outside
	/// the eleven named members matches no case and returns null.
	/// </summary>
	public static IStoryData MakeDataInstance(DataType type)
	{
		IStoryData newData = null;
		switch (type)
		{
			case DataType.Background:
				newData = new BackgroundData();
				break;
			case DataType.Texture:
				newData = new TextureData();
				break;
			case DataType.Sprite:
				newData = new SpriteData();
				break;
			case DataType.ComSprite:
				newData = new ComSpriteData();
				break;
			case DataType.Text:
				newData = new TextData();
				break;
			case DataType.BalloonText:
				newData = new BalloonTextData();
				break;
			case DataType.Event:
				newData = new EventData();
				break;
			case DataType.Sound:
				newData = new SoundData();
				break;
			case DataType.Wait:
				newData = new WaitData();
				break;
			case DataType.Touch:
				newData = new TouchData();
				break;
			case DataType.Destroy:
				newData = new DestroyData();
				break;
		}
		return newData;
	}

	/// <summary>
	/// Passes each constructor its own matching ActionType, so the new action's Type agrees with
	/// its class. ActionData.MakeClone relies on this. A value outside the five named members
	/// returns null.
	/// </summary>
	public static ActionData MakeActionInstance(ActionType type)
	{
		ActionData newData = null;
		switch (type)
		{
			case ActionType.ChangeColor:
				newData = new ActionChangeColor(ActionType.ChangeColor);
				break;
			case ActionType.Move:
				newData = new ActionMove(ActionType.Move);
				break;
			case ActionType.Scale:
				newData = new ActionScale(ActionType.Scale);
				break;
			case ActionType.Shake:
				newData = new ActionShake(ActionType.Shake);
				break;
			case ActionType.ChangeImg:
				newData = new ActionChangeImg(ActionType.ChangeImg);
				break;
		}
		return newData;
	}
}
