/*
 * Scales a ParticleEmitter's particle sizes for high-DPI screens on the first Start or OnEnable.
 * If Screen.dpi reaches threshold_dpi and resizeParam has an entry for the current aspect, it
 * multiplies minSize and maxSize by scaleSize. When isFullParam is set, it also shifts the local
 * position by offsetPosition. After that, _doResize prevents any repeat, so re-enabling never
 * compounds the scale.
 */
using FullInspector;
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ParticleEmitter))]
public class ParticelResize : BaseBehavior
{
	[Serializable]
	public struct ResizeParams
	{
		public float scaleSize;

		public bool isFullParam;

		public float scaleEllipsoid;

		public Vector3 offsetPosition;

		public Vector3 scalePosition;
	}

	private ParticleEmitter _pe;

	private bool _doResize;

	[InspectorComment("умножать на scale только для  dpi > threshold")]
	public float threshold_dpi = 250f;

	public Dictionary<MageAppAspectRatio, ResizeParams> resizeParam = new Dictionary<MageAppAspectRatio, ResizeParams>();

	private void DoScale()
	{
		if (_doResize)
		{
			return;
		}
		if (Screen.dpi < threshold_dpi)
		{
			// Low-DPI screens are marked done without scaling, so DPI is checked only once.
			_doResize = true;
			return;
		}
		if (_pe == null)
		{
			_pe = GetComponent<ParticleEmitter>();
		}
		if (_pe)
		{
			MageAppAspectRatio aspect = GlobalSingletonBehaviour<AppState>.Instance.Aspect;
			if (resizeParam.ContainsKey(aspect))
			{
				ResizeParams resizeParams = resizeParam[aspect];
				_pe.minSize = resizeParams.scaleSize * _pe.minSize;
				_pe.maxSize = resizeParams.scaleSize * _pe.maxSize;
				if (resizeParams.isFullParam)
				{
					base.transform.localPosition += resizeParams.offsetPosition;
				}
			}
			// _doResize is set only when an emitter exists, so without one a later OnEnable tries
			// again.
			_doResize = true;
		}
	}

	private void Start()
	{
		DoScale();
	}

	private void OnEnable()
	{
		DoScale();
	}
}
