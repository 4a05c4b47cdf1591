// Stand-in for gdi32.dll's font-resource calls (FontStore.EmbedAddFont): Mono maps gdi32.dll to libgdiplus,
// which lacks them; App.config points them here. The font itself reaches GDI+ through PrivateFontCollection.
#include <stdint.h>

static intptr_t last_handle;

void *AddFontMemResourceEx(void *pbFont, int cbFont, void *pdv, unsigned int *pcFonts)
{
    if (pbFont == 0 || cbFont <= 0) return 0;
    if (pcFonts) *pcFonts = 1;
    return (void *)++last_handle;
}

int RemoveFontMemResourceEx(void *fh)
{
    return fh != 0;
}
