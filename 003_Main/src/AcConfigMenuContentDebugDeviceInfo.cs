/*
 * Shows a debug dialog listing OS, CPU, GPU, memory, HDR support and the last profiler score. The
 * dialog has buttons to close it, copy the text or recalculate. Recalculate clears the device info
 * cache and rebuilds the whole dialog by calling Show again.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.Flow;

public class AcConfigMenuContentDebugDeviceInfo : AcConfigMenuDebugContent
{
	public void Show()
	{
		// The twelve placeholders {0} to {11} must match the argument order passed to
		// string.Format below.
		string format = "OS : {0}" + Environment.NewLine + "Device Model : {1}" + Environment.NewLine + "Processor Type : {2}" + Environment.NewLine + "Processor MHz : {3}" + Environment.NewLine + "Processor # : {4}" + Environment.NewLine + "GPU Name : {5}" + Environment.NewLine + "GPU Vendor : {6}" + Environment.NewLine + "GPU Shader LV : {7}" + Environment.NewLine + "System Memory : {8}" + Environment.NewLine + "Graphic Memory : {9}" + Environment.NewLine + "HDR Support : {10}" + Environment.NewLine + Environment.NewLine + "Device Score : {11}";
		// HDR support is reported as true only when DefaultHDR is supported together with
		// ARGBFloat or ARGBHalf.
		string deviceInfoString = string.Format(format, SystemInfo.operatingSystem, SystemInfo.deviceModel, SystemInfo.processorType, SystemInfo.processorFrequency, SystemInfo.processorCount, SystemInfo.graphicsDeviceName, SystemInfo.graphicsDeviceVendor, SystemInfo.graphicsShaderLevel, SystemInfo.systemMemorySize, SystemInfo.graphicsMemorySize, SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.DefaultHDR) && (SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBFloat) || SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBHalf)), CreatableSingleton<InGameProfiler>.Instance.GetLastPerformanceScore());
		Singleton<CommonDialogManager>.Instance.ShowDialogAsObservable(null, delegate(CommonDialog dialog)
		{
			dialog.TitleText = AcTextSetter.GetDevice();
			dialog.BodyText = deviceInfoString;
			dialog.AddButton(AcTextSetter.GetClose(), 0, true);
			dialog.AddButton(AcTextSetter.GetCopy(), 1);
			dialog.AddButton(AcTextSetter.GetReCalc(), 2);
			dialog.OnReturnAsObservable().Subscribe(delegate(int returnValue)
			{
				// Close returns 0 and has no case here, so nothing extra runs when it is chosen.
				switch (returnValue)
				{
				case 1:
					UniClipboard.SetText(dialog.BodyText);
					break;
				case 2:
					// Each recalculation opens a fresh dialog built from newly read values.
					ObservableDeviceInfo.ClearCache();
					Show();
					break;
				}
			});
		}).Subscribe(delegate
		{
		});
	}
}
