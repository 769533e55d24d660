// ctsTools: a replacement of the outside library ctsTools (not to be had), written from its callers in src/.
namespace ctsTools.Common { }
namespace ctsTools.Controls { }
