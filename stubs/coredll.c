/*
 * Stand-in for Windows CE's coredll, the system library that Sound and Main P/Invoke.
 * Built as libcoredll.so into the program's output folder; App.config maps each spelling of
 * "coredll.dll" to it.
 *
 * PlaySound: a plain stand-in for the sound device: it takes the WAV bytes and reports success.
 * BitBlt: a real copy. Under Mono, Graphics.GetHdc() hands out libgdiplus' GpGraphics pointer,
 * whose second field is its cairo context; the source context's target surface is painted into
 * the destination context.
 */
#include <cairo.h>

struct gp_graphics {
	int backend;
	cairo_t *ct;
};

int PlaySound(const void *sound, void *module, int flags)
{
	(void)sound; (void)module; (void)flags;
	return 1;
}

int BitBlt(void *hdc_dest, int x, int y, int width, int height, void *hdc_src, int x_src, int y_src, int rop)
{
	cairo_t *dst = ((struct gp_graphics *)hdc_dest)->ct;
	cairo_surface_t *src = cairo_get_target(((struct gp_graphics *)hdc_src)->ct);

	(void)rop;
	cairo_surface_flush(src);
	cairo_save(dst);
	cairo_identity_matrix(dst);
	cairo_set_operator(dst, CAIRO_OPERATOR_SOURCE);
	cairo_set_source_surface(dst, src, x - x_src, y - y_src);
	cairo_rectangle(dst, x, y, width, height);
	cairo_fill(dst);
	cairo_restore(dst);
	cairo_surface_flush(cairo_get_target(dst));
	return cairo_status(dst) == CAIRO_STATUS_SUCCESS;
}
