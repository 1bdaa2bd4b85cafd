// The namespaces that the vehicle and power-up scripts import from the old BG_Library folder; nothing in them is used.
namespace Assets.BG_Library.BG.PUP.Scripts.EnvEffect { }
namespace Assets.BG_Library.BG.PUP.Scripts.Persistence { }
namespace Assets.BG_Library.BG.PUP.Scripts.Sound { }
namespace Assets.BG_Library.BG.PUP.Scripts.VehPlayer { }
