/*
 * Holds the package GUID string for registration attributes and the command-set GUID, parsed once,
 * used to build the menu command ID.
 */
using System;

namespace Intel.OCLConverter
{
    static class GuidList
    {
        public const string guidOCLConverterPkgString = "21c4c92d-e3c2-4bef-8833-e7f789f5acab";
        public const string guidOCLConverterCmdSetString = "9c4398c4-c55e-4be9-80ea-48585aa3357c";

        public static readonly Guid guidOCLConverterCmdSet = new Guid(guidOCLConverterCmdSetString);
    };
}
