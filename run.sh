#!/bin/bash
# ./run.sh test    builds the program and its tests, then runs the tests under Mono and Xvfb
# ./run.sh start   builds the program and starts its main window
# ./run.sh pipe [名称 图号 长度 规格 根数 [备注]]
#                  sends one bar to the running window through its pipe (stand-in for the companion program)
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all
RUNNER=~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48
TESTS=tests/Etable.Tests/bin/Debug/net48

# cupsd running, with the PDF queue of printer-driver-cups-pdf as the default printer
printer() {
    if ! lpstat -r 2>/dev/null | grep -q "is running"; then
        cupsd
        for i in $(seq 20); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.5; done
    fi
    lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
    lpadmin -d PDF
}

# Mono's file dialogs open in the desktop folder and refuse to work when it is missing
mkdir -p "$HOME/Desktop"

# under xvfb-run when there is no display
display() {
    if [ -n "$DISPLAY" ]; then "$@"; else xvfb-run -a -s "-screen 0 1280x1024x24" "$@"; fi
}

case "$1" in
    test)
        printer
        dotnet build tests/Etable.Tests/Etable.Tests.csproj
        # the runner beside the tests, so that Application.StartupPath is the folder with the program's files;
        # one test at a time: WinForms and the font library under Mono are not safe across threads
        cp "$RUNNER"/xunit.console.exe* "$RUNNER"/*.dll "$TESTS"
        display mono "$TESTS"/xunit.console.exe "$TESTS"/Etable.Tests.dll -noshadow -parallel none
        ;;
    start)
        printer
        dotnet build Etable.csproj
        cd bin/Debug/net48
        display mono Etable.exe
        ;;
    pipe)
        shift
        cd bin/Debug/net48
        mono Etable.exe -pipe "$@"
        ;;
    *)
        echo "usage: $0 test|start|pipe" >&2
        exit 2
        ;;
esac
