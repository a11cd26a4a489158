/*
 * Selects which encoding Identifier.encode applies to a string.
 */
namespace Server
{
    enum IdentifierType
    {
        PRIME_UTF8,
        SHA256
    }
}
