/* Stand-in for the game, a Windows program that is not here: holds the values that the viewer
   reads at the ends of its pointer chains, with 32-bit pointers, until it is ended. */
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>
#include <sys/mman.h>

extern char __executable_start[];
static unsigned g_uFree;

static unsigned *At(unsigned uAddress)
{
    return (unsigned *)(unsigned long)uAddress;
}

/* Each offset gets a block of its own: the address holds the block, and the block plus the
   offset is the next address. The last address holds the value. */
static void Chain(unsigned uAddress, const unsigned *pOffsets, int iCount, const char *sValue)
{
    for (int i = 0; i < iCount; i++)
    {
        *At(uAddress) = g_uFree;
        uAddress = g_uFree + pOffsets[i];
        g_uFree += 0x2000;
    }
    *At(uAddress) = strtoul(sValue, NULL, 0);
}

int main(int argc, char **argv)
{
    unsigned uBase = (unsigned)(unsigned long)__executable_start;

    if (argc != 6)
    {
        fprintf(stderr, "usage: re0hd room next-room language language-crash menu\n");
        return 1;
    }
    mmap(At(uBase + 0x9C0000), 0x90000, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED, -1, 0);
    g_uFree = uBase + 0xA32000;
    Chain(uBase + 0x9CE070, (unsigned[]){ 0x1FD4 }, 1, argv[1]);
    Chain(uBase + 0x9CDEB8, (unsigned[]){ 0x20 }, 1, argv[2]);
    Chain(uBase + 0xA2FAA4, (unsigned[]){ 0x28 }, 1, argv[3]);
    Chain(uBase + 0x9CE06C, (unsigned[]){ 0x40 }, 1, argv[4]);
    Chain(uBase + 0xA31688, (unsigned[]){ 0x68, 0x44, 0x6D0, 0x77C, 0x4BC }, 5, argv[5]);
    printf("ready\n");
    fflush(stdout);
    pause();
    return 0;
}
