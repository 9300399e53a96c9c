/*
 * Tells whether an HTTP response is handled as text or as an image.
 */
using UnityEngine;

public enum HttpResponseType: int{ TEXT,IMAGE };
