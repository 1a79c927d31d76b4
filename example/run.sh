#!/usr/bin/env bash
# Starts the hub stand-in and the SMTP server, builds, runs the example under Mono, stops both.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build example/Example.csproj -v q -nologo
dotnet build stubs/SoapHub/SoapHub.csproj -v q -nologo
mail=$(mktemp -d)/maildir
mono stubs/SoapHub/bin/Debug/net48/SoapHub.exe & hub=$!
/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox "$mail" & smtp=$!
trap 'kill $hub $smtp 2>/dev/null' EXIT
sleep 2
(cd example/bin/Debug/net48 && mono Example.exe)
sleep 1
echo "mails received by the SMTP server ($mail/new):"
/usr/bin/python3 -c '
import email, email.policy, glob, sys
for f in glob.glob(sys.argv[1] + "/new/*"):
    m = email.message_from_binary_file(open(f, "rb"), policy=email.policy.default)
    print("To:", m["To"], "| Subject:", m["Subject"])
    print(m.get_body().get_content())' "$mail"
