// Stand-in for the Standard Assets' image effects the camera toggles: plain components, nothing is rendered.
using UnityEngine;

public class GrayscaleEffect : MonoBehaviour { }
public class NoiseEffect : MonoBehaviour { }
public class Vignetting : MonoBehaviour { }
public class BlurEffect : MonoBehaviour { }
public class AntialiasingAsPostEffect : MonoBehaviour { }
public class Bloom : MonoBehaviour { }
public class SSAOEffect : MonoBehaviour { }
