/*
 * Action names sent as the Option field of each server request.
 */
namespace Server
{
    enum Option
    {
        add,
        change,
        check,
        delete,
        exists,
        get,
        handler,
        insert,
        pay,
        set
    }
}
