/*
 * Lists FFT sizes from 64 to 8192, each name doubling the last, with ordinals 0 to 7.
 */
using UnityEngine;

public enum FFTResolution
{
  FFT64,
  FFT128,
  FFT256,
  FFT512,
  FFT1024,
  FFT2048,
  FFT4096,
  FFT8192,
}
