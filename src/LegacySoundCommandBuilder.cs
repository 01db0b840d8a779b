/*
 * Builds melody speaker commands for a model that can only play stored sounds. AppendSound
 * validates the setting and writes one 13-byte ESC GS 's' 'O' command through the base class's
 * AppendBytes, and AppendSoundData always throws. Only the storage area, sound number, count,
 * delay and interval may be set, and area and number must be set together.
 */
using System;
using System.Collections.Generic;
using MivaDex.StarIOExtension;

internal class LegacySoundCommandBuilder : MelodySpeakerCommandBuilderBase
{
	protected override int StorageAreaOneCode
	{
		get { return -1; }
	}

	protected override int StorageAreaTwoCode
	{
		get { return -1; }
	}

	protected override int MaxVolume
	{
		get { return -1; }
	}

	public override void AppendSound(SoundSetting setting)
	{
		if (setting == null)
		{
			setting = new SoundSetting();
		}

		string[] unsupportedElements = setting.GetChangedParametersExcept(new string[] { "SoundStorageArea", "SoundNumber", "Count", "Delay", "Interval" });
		if (unsupportedElements.Length != 0)
		{
			throw new ArgumentException(BuildUnsupportedMessage(unsupportedElements), "setting");
		}

		if (setting.IsChanged("SoundStorageArea") && !setting.IsChanged("SoundNumber"))
		{
			throw new ArgumentException("Not allowed to specify only one of SoundStorageArea and SoundNumber", "setting.SoundStorageArea");
		}
		if (!setting.IsChanged("SoundStorageArea") && setting.IsChanged("SoundNumber"))
		{
			throw new ArgumentException("Not allowed to specify only one of SoundStorageArea and SoundNumber", "setting.SoundNumber");
		}

		int soundNumber = setting.SoundNumber;
		// An unset number falls back to sound 1, the low end of the 1–255 range checked below.
		if (!setting.IsChanged("SoundNumber"))
		{
			soundNumber = 1;
		}

		if (soundNumber < 1 || soundNumber > 255)
		{
			throw new ArgumentOutOfRangeException("setting.SoundNumber", string.Format("{0} is out of range. (1-255)", soundNumber));
		}
		if (setting.Count < 1 || setting.Count > 65535)
		{
			throw new ArgumentOutOfRangeException("setting.Count", string.Format("{0} is out of range. (1-65535)", setting.Count));
		}
		if (setting.Delay < 0 || setting.Delay > 65535)
		{
			throw new ArgumentOutOfRangeException("setting.Delay", string.Format("{0} is out of range. (0-65535)", setting.Delay));
		}
		if (setting.Interval < 0 || setting.Interval > 65535)
		{
			throw new ArgumentOutOfRangeException("setting.Interval", string.Format("{0} is out of range. (0-65535)", setting.Interval));
		}

		// The area is looked up even when it is unset, so whatever SoundStorageArea holds by
		// default decides the byte. Values other than Area1 and Area2 throw KeyNotFoundException.
		var soundArea = new Dictionary<MelodySpeakerSoundStorageArea, byte>
		{
			{ MelodySpeakerSoundStorageArea.Area1, 0x00 },
			{ MelodySpeakerSoundStorageArea.Area2, 0x01 }
		}[setting.SoundStorageArea];

		// Count, Delay and Interval go low byte first, so Count 300 becomes 44 and then 1. The
		// range checks above keep each value within two bytes.
		AppendBytes
		(
			new byte[]
			{
				ControlCodes.Esc, ControlCodes.Gs, (byte)'s', (byte)'O', 0x00, soundArea, (byte)soundNumber, (byte)(setting.Count % 256), (byte)(setting.Count / 256), (byte)(setting.Delay % 256), (byte)(setting.Delay / 256), (byte)(setting.Interval % 256), (byte)(setting.Interval / 256)
			}
		);
	}

	public override void AppendSoundData(byte[] data, SoundSetting setting)
	{
		throw new InvalidOperationException("Unsupported function in this model.");
	}
}
