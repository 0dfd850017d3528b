/*
 * Contract that lists the directive strings in use and sends one directive.
 */
using UnityEngine;

public interface ICore {

    string[] GetListOfUsedDirectives();

    void SendDirective(string directive);
}
