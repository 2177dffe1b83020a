// Namespaces that src/ imports but uses nothing from.
namespace TelraTia.Analytics { }
namespace TelraTia.Application { }
namespace TelraTia.Debug { }
namespace TelraTia.Extensions.Unity { }
namespace TelraTia.Animation { }
