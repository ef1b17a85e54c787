/*
 * Stand-in for the GLib entry points that the bindings call and that GLib 2.74 (Debian 12)
 * lacks: each is written here on top of 2.74's own API. The test project builds this file into
 * its output as libGLib.so and libGObject.so, which the bindings' loader prefers; every other
 * entry point resolves through them to the real GLib they link. With GLib 2.86 it is not needed.
 */
typedef unsigned long gsize;
typedef gsize GType;
typedef int gboolean;
typedef struct { char *str; gsize len; gsize allocated_len; } GString;
typedef struct _GStrvBuilder GStrvBuilder;
typedef struct _GThread GThread;
typedef unsigned long pthread_t;
typedef void *(*GBoxedCopyFunc) (void *boxed);
typedef void (*GBoxedFreeFunc) (void *boxed);

GString *g_string_new_len (const char *init, long len);
GString *g_string_sized_new (gsize dfl_size);
char *g_string_free (GString *string, gboolean free_segment);
void g_free (void *mem);
gsize strlen (const char *s);
GThread *g_thread_self (void);
pthread_t pthread_self (void);
int pthread_getname_np (pthread_t thread, char *name, gsize len);
void g_strv_builder_add (GStrvBuilder *builder, const char *value);
char **g_strv_builder_end (GStrvBuilder *builder);
GStrvBuilder *g_strv_builder_ref (GStrvBuilder *builder);
void g_strv_builder_unref (GStrvBuilder *builder);
GType g_type_from_name (const char *name);
GType g_boxed_type_register_static (const char *name, GBoxedCopyFunc copy, GBoxedFreeFunc free);

/* 2.86 */
GString *
g_string_copy (GString *string)
{
  return g_string_new_len (string->str, (long) string->len);
}

/* 2.78: the GString takes init over as its buffer. */
GString *
g_string_new_take (char *init)
{
  GString *string = g_string_sized_new (0);

  if (init == 0)
    return string;
  g_free (string->str);
  string->str = init;
  string->len = strlen (init);
  string->allocated_len = string->len + 1;
  return string;
}

/* 2.76 */
char *
g_string_free_and_steal (GString *string)
{
  return g_string_free (string, 0);
}

/* 2.80: the builder takes value over. */
void
g_strv_builder_take (GStrvBuilder *builder, char *value)
{
  g_strv_builder_add (builder, value);
  g_free (value);
}

/* 2.82 */
char **
g_strv_builder_unref_to_strv (GStrvBuilder *builder)
{
  char **result = g_strv_builder_end (builder);

  g_strv_builder_unref (builder);
  return result;
}

/* 2.80: a boxed type over the builder's reference count. */
GType
g_strv_builder_get_type (void)
{
  static GType type;

  if (type == 0)
    type = g_type_from_name ("GStrvBuilder");
  if (type == 0)
    type = g_boxed_type_register_static ("GStrvBuilder",
                                         (GBoxedCopyFunc) g_strv_builder_ref,
                                         (GBoxedFreeFunc) g_strv_builder_unref);
  return type;
}

/* 2.84: 2.74 keeps no name in its thread record, so this answers the name that the system holds
   for the thread, when that thread is the caller; for any other thread it answers NULL. */
const char *
g_thread_get_name (GThread *thread)
{
  static __thread char name[16];

  if (thread != g_thread_self () || pthread_getname_np (pthread_self (), name, sizeof name) != 0)
    return 0;
  return name;
}
