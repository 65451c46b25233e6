/* Stand-in for GTK's renderers and GdkTexture (see gsk.h): plain GObject types that a caller can
 * create, with nothing behind them. */
#include "gsk.h"

typedef struct { GObject parent; } GskRenderer;
typedef struct { GObjectClass parent_class; } GskRendererClass;

G_DEFINE_ABSTRACT_TYPE (GskRenderer, gsk_renderer, G_TYPE_OBJECT)
static void gsk_renderer_class_init (GskRendererClass *klass) { }
static void gsk_renderer_init (GskRenderer *self) { }

#define RENDERER_TYPE(Name, name) \
  typedef GskRenderer Name; \
  typedef GskRendererClass Name##Class; \
  G_DEFINE_TYPE (Name, name, gsk_renderer_get_type ()) \
  static void name##_class_init (Name##Class *klass) { } \
  static void name##_init (Name *self) { } \
  GskRenderer *name##_new (void) { return g_object_new (name##_get_type (), NULL); }

RENDERER_TYPE (GskCairoRenderer, gsk_cairo_renderer)
RENDERER_TYPE (GskGLRenderer, gsk_gl_renderer)
RENDERER_TYPE (GskBroadwayRenderer, gsk_broadway_renderer)

typedef struct { GObject parent; } GdkTexture;
typedef struct { GObjectClass parent_class; } GdkTextureClass;

G_DEFINE_TYPE (GdkTexture, gdk_texture, G_TYPE_OBJECT)
static void gdk_texture_class_init (GdkTextureClass *klass) { }
static void gdk_texture_init (GdkTexture *self) { }
