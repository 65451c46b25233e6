/* Stand-in for GTK 4.22's native library (libgtk-4.so.1): the GSK and GDK entry points that the
 * bindings call, on GLib/GObject. GTK is the renderer host and is not rebuilt here: renderers
 * draw nothing, and render nodes keep the values they are given so that the getters and the
 * render replay can hand them back. */
#ifndef GSK_STUB_H
#define GSK_STUB_H

#include <glib-object.h>

typedef struct { float x, y; } Point;
typedef struct { Point origin; float width, height; } Rect;
typedef struct { float red, green, blue, alpha; } RGBA;
typedef struct { float offset; RGBA color; } ColorStop;

typedef struct _GskPath GskPath;
typedef struct _GskComponentTransfer GskComponentTransfer;

GskPath *gsk_path_ref (GskPath *self);
void gsk_path_unref (GskPath *self);
GskComponentTransfer *gsk_component_transfer_copy (const GskComponentTransfer *other);
void gsk_component_transfer_free (GskComponentTransfer *self);

/* Every node kind shares this instance struct and uses the fields that its constructor takes. */
typedef struct _GskRenderNode GskRenderNode;
struct _GskRenderNode
{
  GObject parent;
  GskRenderNode **children;
  guint n_children;
  Rect rect;
  RGBA color;
  Point point;
  float matrix[16];
  float vec4[4];
  float number;   /* rotation, progress */
  gsize size;     /* depth */
  guint flags;    /* operator, isolations, fill rule */
  char *message;
  GskPath *path;
  GskComponentTransfer *transfers[4];
  ColorStop *stops;
  gsize n_stops;
};

GType gsk_render_node_get_type (void);
GType gsk_container_node_get_type (void);
GskRenderNode *gsk_render_node_new_like (GskRenderNode *node, GskRenderNode **children, guint n_children);

#endif
