// The namespaces the menu, map, player and power-up scripts import from the project's other parts; nothing in them is used.
namespace AI { }
namespace CharacterAvatarProperties { }
namespace FunRaceCommons.Results { }
namespace FunRaceDataRequester { }
namespace FunRaceGame { }
namespace FunRaceTypes { }
namespace Models { }
namespace ObbetecProject.Results { }
namespace protobuf { }
namespace ResponseInfoTypes { }
