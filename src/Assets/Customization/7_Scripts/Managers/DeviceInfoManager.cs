/*
 * Keeps a scene-wide instance that copies the device's fill rate, shader level and graphics and
 * system memory from Unity's SystemInfo when it wakes. Each property returns either that stored
 * copy or a fresh SystemInfo reading, depending on getLiveValues. The fog check reads graphics
 * memory through the same switch.
 */
using UnityEngine;

public class DeviceInfoManager : MonoBehaviour 
{
	private static DeviceInfoManager mInstance;
	public static DeviceInfoManager instance
	{
		get { return mInstance; }
	}

	/// <summary>
	/// When true, every getter bypasses its backing field, so values written through the setters
	/// are ignored until this is cleared.
	/// </summary>
	public bool getLiveValues = false;

	//graphics pix/s
	private int _pixelFillrate;
	public int pixelFillrate
	{
		get { return (getLiveValues) ? SystemInfo.graphicsPixelFillrate : _pixelFillrate; }
		set { _pixelFillrate = value; }
	}

	//graphics shader level
	private int _shaderLevel;
	public int shaderLevel
	{
		get { return (getLiveValues) ? SystemInfo.graphicsShaderLevel : _shaderLevel; }
		set { _shaderLevel = value; }
	}

	//graphics memory size (MB)
	private int _graphicsMemorySize;
	public int graphicsMemorySize
	{
		get { return (getLiveValues) ? SystemInfo.graphicsMemorySize : _graphicsMemorySize; }
		set { _graphicsMemorySize = value; }
	}

	//system ram memory size (MB)
	private int _systemMemorySize;
	public int systemMemorySize
	{
		get { return (getLiveValues) ? SystemInfo.systemMemorySize : _systemMemorySize; }
		set { _systemMemorySize = value; }
	}

	/// <summary>
	/// The last instance to wake replaces any earlier one as the static instance.
	/// </summary>
	private void Awake()
	{
		mInstance = this;

		pixelFillrate = SystemInfo.graphicsPixelFillrate;
		shaderLevel = SystemInfo.graphicsShaderLevel;
		graphicsMemorySize = SystemInfo.graphicsMemorySize;
		systemMemorySize = SystemInfo.systemMemorySize;
	}

	public bool ShouldAllowFog()
	{
		// Graphics memory is in MB here, so 192 or more allows fog and 191 does not.
		return graphicsMemorySize >= 192;
	}
}
