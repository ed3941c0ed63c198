/* Stand-in for the Windows CE system library Coredll.dll: only SystemParametersInfoW, answering
 * the platform type and OEM text that Process/PlatformInfo.cs asks for. Mono passes the
 * StringBuilder as UTF-16, so the text is written as 16-bit characters. */
#include <stdint.h>

#define SPI_GETPLATFORMTYPE 0x101
#define SPI_GETOEMINFO 0x102

static int copy_text(const char *text, uint32_t size, uint16_t *buffer)
{
    uint32_t i;
    if (buffer == 0 || size == 0)
        return 0;
    for (i = 0; i + 1 < size && text[i]; i++)
        buffer[i] = (uint16_t)text[i];
    buffer[i] = 0;
    return 1;
}

int SystemParametersInfoW(uint32_t action, uint32_t size, uint16_t *buffer, uint32_t winIni)
{
    (void)winIni;
    switch (action)
    {
    case SPI_GETPLATFORMTYPE:
        return copy_text("PocketPC", size, buffer);
    case SPI_GETOEMINFO:
        return copy_text("Windows CE stand-in (stubs/Coredll)", size, buffer);
    default:
        return 0;
    }
}
