/*
 * Builds melody speaker commands for a model with two sound storage areas and volumes 0–15.
 * AppendSound reads which fields of a SoundSetting were set and maps that combination to one of
 * six fixed two-byte commands plus a two-byte index pair, written through the base class's
 * AppendSoundBytes and AppendSoundIndexes. AppendSoundData parses a WAV buffer, checks its format
 * and size, converts 8-bit samples, and writes an ESC GS 's' 'R' header followed by the PCM bytes
 * through AppendBytes.
 */
using System;
using MivaDex.StarIOExtension;

internal class SoundCommandBuilder : MelodySpeakerCommandBuilderBase
{
	protected override int StorageAreaOneCode
	{
		get { return 0; }
	}

	protected override int StorageAreaTwoCode
	{
		get { return 1; }
	}

	protected override int MaxVolume
	{
		get { return 15; }
	}

	public override void AppendSound(SoundSetting setting)
	{
		if (setting == null)
		{
			// A null setting is replaced with a fresh SoundSetting, so it goes through the same
			// checks as one supplied by the caller.
			setting = new SoundSetting();
		}

		// Only area, number and volume may be set here. Any other changed parameter is reported
		// through BuildUnsupportedMessage as an ArgumentException.
		string[] unsupportedElements = setting.GetChangedParametersExcept(new string[] { "SoundStorageArea", "SoundNumber", "Volume" });
		if (unsupportedElements.Length != 0)
		{
			throw new ArgumentException(BuildUnsupportedMessage(unsupportedElements), "setting");
		}

		// After these two checks, area and number are either both set or both unset, and the
		// branches below rely on that.
		if (setting.IsChanged("SoundStorageArea") && !setting.IsChanged("SoundNumber"))
		{
			throw new ArgumentException("Not allowed to specify only one of SoundStorageArea and SoundNumber", "setting.SoundStorageArea");
		}
		if (!setting.IsChanged("SoundStorageArea") && setting.IsChanged("SoundNumber"))
		{
			throw new ArgumentException("Not allowed to specify only one of SoundStorageArea and SoundNumber", "setting.SoundNumber");
		}

		// The branches choose by what was set. Area and number alone play a stored sound. Volume
		// alone sets the volume. All three set the volume and play. Nothing set stops all sounds.
		if (setting.SoundStorageArea == MelodySpeakerSoundStorageArea.Area1 && setting.IsChanged("SoundNumber") && !setting.IsChanged("Volume"))
		{
			AppendPlayArea1(setting.SoundNumber);
		}
		else if (setting.SoundStorageArea == MelodySpeakerSoundStorageArea.Area2 && setting.IsChanged("SoundNumber") && !setting.IsChanged("Volume"))
		{
			AppendPlayArea2(setting.SoundNumber);
		}
		else if (!setting.IsChanged("SoundStorageArea") && !setting.IsChanged("SoundNumber") && setting.IsChanged("Volume"))
		{
			AppendSetVolumeDefaultArea(setting.Volume);
		}
		else if (setting.SoundStorageArea == MelodySpeakerSoundStorageArea.Area1 && setting.IsChanged("SoundNumber") && setting.IsChanged("Volume"))
		{
			AppendSetVolumePlayArea1(setting.SoundNumber, setting.Volume);
		}
		else if (setting.SoundStorageArea == MelodySpeakerSoundStorageArea.Area2 && setting.IsChanged("SoundNumber") && setting.IsChanged("Volume"))
		{
			AppendSetVolumeAndPlayArea2(setting.SoundNumber, setting.Volume);
		}
		else if (!setting.IsChanged("SoundStorageArea") && !setting.IsChanged("SoundNumber") && !setting.IsChanged("Volume"))
		{
			AppendStopAll();
		}
		else
		{
			// Given the pairing rule above, this is reached only when area and number are both set
			// and the area is neither Area1 nor Area2.
			throw new InvalidOperationException();
		}
	}

	private void AppendPlayArea1(int soundNumber)
	{
		// Sound numbers in each area run 0–7, unlike the 1–255 accepted by the legacy builder.
		if (soundNumber < 0 || soundNumber > 7)
		{
			throw new ArgumentOutOfRangeException("setting.SoundNumber", string.Format("{0} is out of range. (0-7)", soundNumber));
		}

		AppendSoundBytes(new byte[] { 0xfd, 0x01 });
		AppendSoundIndexes(new byte[] { (byte)soundNumber, 0x00 });
	}

	private void AppendPlayArea2(int area2SoundNumber)
	{
		if (area2SoundNumber < 0 || area2SoundNumber > 7)
		{
			throw new ArgumentOutOfRangeException("setting.SoundNumber", string.Format("{0} is out of range. (0-7)", area2SoundNumber));
		}

		AppendSoundBytes(new byte[] { 0xfd, 0x03 });
		AppendSoundIndexes(new byte[] { (byte)area2SoundNumber, 0x00 });
	}

	private void AppendSetVolumeDefaultArea(int volume)
	{
		// The value returned by ResolveVolume, not the raw setting, is what must fall within 0–15.
		volume = ResolveVolume(volume);

		if (volume < 0 || volume > 15)
		{
			throw new ArgumentOutOfRangeException("setting.Volume", string.Format("{0} is out of range. (0-15)", volume));
		}

		AppendSoundBytes(new byte[] { 0xfd, 0x07 });
		AppendSoundIndexes(new byte[] { 0x00, (byte)volume });
	}

	private void AppendSetVolumePlayArea1(int soundNumber, int volume)
	{
		if (soundNumber < 0 || soundNumber > 7)
		{
			throw new ArgumentOutOfRangeException("setting.SoundNumber", string.Format("{0} is out of range. (0-7)", soundNumber));
		}

		volume = ResolveVolume(volume);

		if (volume < 0 || volume > 15)
		{
			throw new ArgumentOutOfRangeException("setting.Volume", string.Format("{0} is out of range. (0-15)", volume));
		}

		AppendSoundBytes(new byte[] { 0xfd, 0x0f });
		AppendSoundIndexes(new byte[] { (byte)soundNumber, (byte)volume });
	}

	private void AppendStopAll()
	{
		// Stop-all carries no sound number or volume, so both index bytes are 0.
		AppendSoundBytes(new byte[] { 0xfd, 0x1f });
		AppendSoundIndexes(new byte[] { 0x00, 0x00 });
	}

	private void AppendSetVolumeAndPlayArea2(int area2SoundNumber, int volume)
	{
		if (area2SoundNumber < 0 || area2SoundNumber > 7)
		{
			throw new ArgumentOutOfRangeException("setting.SoundNumber", string.Format("{0} is out of range. (0-7)", area2SoundNumber));
		}

		volume = ResolveVolume(volume);

		if (volume < 0 || volume > 15)
		{
			throw new ArgumentOutOfRangeException("setting.Volume", string.Format("{0} is out of range. (0-15)", volume));
		}

		AppendSoundBytes(new byte[] { 0xfd, 0x10 });
		AppendSoundIndexes(new byte[] { (byte)area2SoundNumber, (byte)volume });
	}

	public override void AppendSoundData(byte[] data, SoundSetting setting)
	{
		if (setting == null)
		{
			setting = new SoundSetting();
		}

		// Only Volume may accompany uploaded data. The sound slot byte is derived from the WAV bit
		// depth instead.
		string[] unsupportedElements = setting.GetChangedParametersExcept(new string[] { "Volume" });
		if (unsupportedElements.Length != 0)
		{
			throw new ArgumentException(BuildUnsupportedMessage(unsupportedElements), "setting");
		}

		WaveFileParser audioParser = new WaveFileParser();
		// Any exception from the parser becomes a FormatException, so callers see a single
		// exception type for unreadable data.
		try
		{
			audioParser.Load(data);
		}
		catch (Exception)
		{
			throw new FormatException("Unsupported sound format. Please refer to the SDK manual for supported format.");
		}

		WaveData waveFormat = audioParser.Header;
		VerifySoundFormat(waveFormat);

		// The limit applies to the data chunk before conversion. Conversion keeps the length, so
		// the three length bytes below never carry more than 128000.
		if (128000 < waveFormat.Data.Length)
		{
			throw new ArgumentOutOfRangeException("data", string.Format("Data length {0} is out of range. (Upper limit is 128000 bytes)", waveFormat.Data.Length));
		}

		byte[] pcmData;
		if (waveFormat.BitsPerSample == 8)
		{
			// 8-bit WAV samples are unsigned, with silence at 128. Flipping the top bit turns them
			// into signed bytes, so 128 becomes 0, 0 becomes 128 and 255 becomes 127. 16-bit data
			// passes through unchanged.
			pcmData = Array.ConvertAll(waveFormat.Data, b =>
			{
				if (b < 128)
				{
					return (byte)(b + 128);
				}
				else
				{
					return (byte)(b - 128);
				}
			});
		}
		else
		{
			pcmData = waveFormat.Data;
		}

		// 8-bit data goes to slot 1 and 16-bit data to slot 2.
		byte soundNumber = GetSoundNumber(waveFormat);

		// Volume is range checked even when it is unset, but in that case 0xff is sent in its
		// place.
		int volume = ResolveVolume(setting.Volume);
		if (volume < 0 || volume > 15)
		{
			throw new ArgumentOutOfRangeException("setting.Volume", string.Format("{0} is out of range. (0-15)", volume));
		}
		byte extensionVolume;
		if (!setting.IsChanged("Volume"))
		{
			extensionVolume = 0xff;
		}
		else
		{
			extensionVolume = (byte)volume;
		}

		// The length is split into three bytes, low byte first. For example, 100000 gives 160,
		// 134, 1, because 1 × 65536 + 134 × 256 + 160 = 100000.
		int dataLength = pcmData.Length;
		int dataLength3 = dataLength / 65536;
		int dataLengthRemainder = dataLength - dataLength3 * 65536;
		int dataLength2 = dataLengthRemainder / 256;
		int dataLength1 = dataLengthRemainder % 256;

		AppendBytes
		(
			new byte[]
			{
				ControlCodes.Esc, ControlCodes.Gs, (byte)'s', (byte)'R', soundNumber, extensionVolume, (byte)dataLength1, (byte)dataLength2, (byte)dataLength3
			}
		);
		AppendBytes(pcmData);
	}

	// The Melody-speaker supports 1-channel wave 8/16bit [12.8kHz] only
	private byte GetSoundNumber(WaveData waveFormat)
	{
		byte soundNumber;
		// AppendSoundData calls VerifySoundFormat before this, and that check already rejects
		// other sample rates and bit depths.
		if (waveFormat.SamplesPerSec == 12800 && waveFormat.BitsPerSample == 8)
		{
			soundNumber = 1;
		}
		else if (waveFormat.SamplesPerSec == 12800 && waveFormat.BitsPerSample == 16)
		{
			soundNumber = 2;
		}
		else
		{
			throw new InvalidOperationException();
		}
		return soundNumber;
	}

	private void VerifySoundFormat(WaveData waveFormat)
	{
		// The checks run in this order, so a file with several problems reports only the first:
		// encoding, then sample rate, then bit depth, then channel count.
		if (waveFormat.FormatID != WaveFormatTags.LinearPCM)
		{
			throw new FormatException("Unsupported sound format (required WAV format is Linear PCM). Please refer to the SDK manual for supported format.");
		}
		if (waveFormat.SamplesPerSec != 12800)
		{
			throw new FormatException("Unsupported sound format (required sampling rate is 12.8kHz). Please refer to the SDK manual for supported format.");
		}
		if (waveFormat.BitsPerSample != 16 && waveFormat.BitsPerSample != 8)
		{
			throw new FormatException("Unsupported sound format (required bit depth is 8 or 16). Please refer to the SDK manual for supported format.");
		}
		if (waveFormat.Channel != 1)
		{
			throw new FormatException("Unsupported sound format (required number of channel is one). Please refer to the SDK manual for supported format.");
		}
	}
}
