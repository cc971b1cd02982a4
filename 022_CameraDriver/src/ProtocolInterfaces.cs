using Brimeto.Types;

// The camera interfaces whose functions the camera driver holds: 27 for video frames, 51 for
// image control. The names are descriptive only; registration goes by the id.
[assembly: ProtocolInterface("Camera", 27)]
[assembly: ProtocolInterface("CameraControl", 51)]
