// Stand-in for PUN classic's small types: PhotonTargets, PhotonLogLevel and the [PunRPC] attribute.
using System;

public enum PhotonTargets { All = 0, Others = 1, MasterClient = 2 }

public enum PhotonLogLevel { ErrorsOnly = 0, Informational = 1 }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }
